namespace SPConfig.E10.E10Functions
{
    /// <summary>
    /// Класс констант
    /// </summary>
    class E10Constants
    {
        /// <summary>
        /// Имя модуля
        /// </summary>
        public const string moduleName = "E10";

        /// <summary>
        /// Ключ для E10C
        /// </summary>
        public const string KeyCodeE10C = "E10C_qreqe";
    }
}
