namespace ReferenceSO
{
    /// <summary>
    /// Константы
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Ссылки на создание asset'ов в контекстном меню
        /// </summary>
        public const string CREATE_ASSET_MENU = "Scriptable Objects/References/";

        /// <summary>
        /// Путь по которому попадем в опции создания ссылки на UIGameWindow
        /// </summary>
        public const string WINDOW_CONTEXT_UI_GAME_WINDOW = "CONTEXT/UIGameWindow/Create Direct References";
        /// <summary>
        /// Путь по которому попадем в опции создания ссылки на BaseWindow
        /// </summary>
        public const string WINDOW_CONTEXT_UI_BASE_WINDOW = "CONTEXT/UIBaseWindow/Create Direct References";
    }
}
