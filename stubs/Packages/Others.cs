// Stand-ins for the weapon system, UI extensions, car controller and character selector packages:
// only what the game calls, plainly.
using UnityEngine;

namespace HWRWeaponSystem
{
    public class WeaponController : MonoBehaviour
    {
        // The weapon controls are this object's children.
        public void TurnOff() => Show(false);

        public void TurnOn() => Show(true);

        void Show(bool on)
        {
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActive(on);
        }
    }
}

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnap : MonoBehaviour
    {
        // The pages are this object's children; the current one is shown.
        public int CurrentPage;

        public void NextScreen() => Page(CurrentPage + 1);

        public void PreviousScreen() => Page(CurrentPage - 1);

        void Page(int page)
        {
            CurrentPage = System.Math.Clamp(page, 0, transform.childCount - 1);
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActive(i == CurrentPage);
        }
    }
}

public class RCC_AICarController : MonoBehaviour
{
}

public class OziSelectorGameManager : MonoBehaviour
{
}
