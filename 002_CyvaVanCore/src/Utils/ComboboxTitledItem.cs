namespace CyvaVan.Core.Utils
{
    /// <summary>
    /// A choice with a second line of text.
    /// </summary>
    public class ComboboxTitledItem<T> : ComboboxItemBase<T>
    {
        public ComboboxTitledItem(string title, string subtitle, T value)
            : base(title, value)
        {
            this.Subtitle = subtitle;
        }

        public string Subtitle { get; }
    }
}
