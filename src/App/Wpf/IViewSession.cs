/*
 * Contract for a session that starts with a view and switches between views built by factory
 * functions, exposing the one now shown.
 */
using System;
using Plugin.App.Wpf.Views;

namespace Plugin.App.Wpf
{
    public interface IViewSession
    {
        IView CurrentView { get; }
        void Close();
        void ShowView(Func<IView> viewGenerator);
        void Start(Func<IView> viewGenerator);
    }
}
