/*
 * Contract with the Dispatcher, DataContext, ShowDialog and Close members that a WPF Window has,
 * so a Window can implement it.
 */
using System.Windows.Threading;

namespace Plugin.App.Wpf.Views
{
    public interface IView
    {
        Dispatcher Dispatcher { get; }
        object DataContext { get; set; }

        bool? ShowDialog();
        void Close();
    }
}
