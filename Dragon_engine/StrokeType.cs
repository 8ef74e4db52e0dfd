namespace Dragon_engine
{
    /// <summary>
    /// Тип команды росчерка
    /// </summary>
    public enum StrokeType
    {
        /// <summary>Главный узел (группа команд)</summary>
        Root = 1,
        /// <summary>Звонок</summary>
        Call = 2,
        /// <summary>Запуск приложения</summary>
        Launch = 3,
        /// <summary>Новое SMS</summary>
        SMS = 4
    }
}
