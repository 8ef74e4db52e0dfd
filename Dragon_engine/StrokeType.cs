namespace Dragon_engine
{
    /// <summary>
    /// Тип команды росчерка. Одно значение носит несколько имен: так его называют разные части программы.
    /// </summary>
    public enum StrokeType
    {
        /// <summary>Главный узел (группа команд)</summary>
        Root = 1, root = 1, CALL = 1,
        /// <summary>Звонок</summary>
        Call = 2, phoneCall = 2, START = 2,
        /// <summary>Запуск приложения</summary>
        Launch = 3, programLaunch = 3, STARTAPP = 3,
        /// <summary>Новое SMS</summary>
        SMS = 4, smsSend = 4
    }
}
