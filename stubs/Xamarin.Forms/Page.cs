// Stand-in for Xamarin.Forms (not served here): the application, its pages and their navigation.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        public static Application Current { get; set; }

        public ResourceDictionary Resources { get; set; }
        public Page MainPage { get; set; }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }

        internal void SendStart()
        {
            OnStart();
        }
    }

    public interface INavigation
    {
        Task PushAsync(Page page);
        Task<Page> PopAsync();
    }

    public class Page : VisualElement
    {
        internal NavigationPage Owner;

        public string Title { get; set; }
        public ResourceDictionary Resources { get; set; }
        public IList<ToolbarItem> ToolbarItems { get; } = new List<ToolbarItem>();

        public INavigation Navigation => Owner;

        public override IEnumerable<Element> LogicalChildren => ToolbarItems;

        protected virtual void OnAppearing()
        {
        }

        internal virtual void SendAppearing()
        {
            OnAppearing();
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            Host.Alert(title, message);
            return Task.CompletedTask;
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            return Task.FromResult(Host.Alert(title, message));
        }
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        public View Content { get; set; }

        public override IEnumerable<Element> LogicalChildren => Content == null ? base.LogicalChildren : base.LogicalChildren.Append(Content);
    }

    public class NavigationPage : Page, INavigation
    {
        const int TransitionMilliseconds = 250;

        readonly List<Page> stack = new List<Page>();

        public NavigationPage(Page root)
        {
            Owner = this;
            root.Owner = this;
            stack.Add(root);
        }

        public Page CurrentPage => stack.Last();

        internal override void SendAppearing()
        {
            CurrentPage.SendAppearing();
        }

        /// <summary>
        /// This completes at once and sends nothing to the page below, where Xamarin.Forms
        /// completes after the push animation and raises OnDisappearing on that page.
        /// </summary>
        public Task PushAsync(Page page)
        {
            page.Owner = this;
            stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        // As an animated pop does, the page below appears when the transition has ended,
        // unless another page has been pushed over it by then.
        public async Task<Page> PopAsync()
        {
            // The root page is not kept back: popping it empties the stack and Last throws, where
            // Xamarin.Forms leaves the root in place and returns null.
            var page = CurrentPage;
            stack.Remove(page);
            var below = CurrentPage;
            await Task.Delay(TransitionMilliseconds);
            if (CurrentPage == below)
                below.SendAppearing();
            return page;
        }
    }
}
