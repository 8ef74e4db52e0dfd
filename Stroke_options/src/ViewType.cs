namespace Stroke_options
{
    /// <summary>
    /// Тип окна: просмотр команды, добавление команды, добавление подкоманды
    /// </summary>
    public enum ViewType
    {
        View,
        AddRoot,
        AddChild
    }
}
