/// <summary>
/// Main menu screens: MainMenu, LevelSelect, CharacterSelect and Misc.
/// </summary>
public enum MainUIState
{
    MainMenu,
    LevelSelect,
    CharacterSelect,
    Misc
}
