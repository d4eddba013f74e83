// Stand-in for the in-app billing plug-in: no store is reached and nothing is ever bought.
using System;

public static class IAPPlugin
{
    public static void BuyProduct(string id) => Console.WriteLine("IAP: " + id + " not bought (no store here)");
}
