using System;

namespace Melvitia.Turtle.Main.ViewModels.DesktopViewModels.TabItemViewModels
{
    /// <summary>
    /// A tab that holds its own content.
    /// </summary>
    public class SimpleTabItemViewModel : TabItemViewModel
    {
        private object item;

        public override object Content { get { return item; } }

        /// <summary>Only one tab of this type belongs to the item.</summary>
        public bool IsSingle { get; private set; }

        public SimpleTabItemViewModel(DesktopItemTypeEnum type, object item, bool isSingle = true) : base(type)
        {
            this.item = item;
            IsSingle = isSingle;
        }

        /// <summary>Replaces the content.</summary>
        public void SetContent(object content)
        {
            item = content;
            OnPropertyChanged("Content");
        }

        public override void Dispose()
        {
            if (item is IDisposable disposable)
                disposable.Dispose();
            item = null;
            base.Dispose();
        }
    }
}
