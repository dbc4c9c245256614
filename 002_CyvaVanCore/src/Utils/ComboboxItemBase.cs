namespace CyvaVan.Core.Utils
{
    /// <summary>
    /// One choice of a combo box: the text shown and the value it stands for.
    /// </summary>
    public class ComboboxItemBase<T>
    {
        public ComboboxItemBase(string title, T value)
        {
            this.Title = title;
            this.Value = value;
        }

        public string Title { get; }

        public string Text => this.Title;

        public T Value { get; }
    }
}
