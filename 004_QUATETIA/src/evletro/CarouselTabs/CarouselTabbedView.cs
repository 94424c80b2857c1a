using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace evletro.CarouselTabs
{
   /// <summary>
   /// Tabs with a header row (each tab's image and title; a tap selects that tab) over a content
   /// area that holds all tabs, of which only the selected one shows. The tabs are told when they
   /// are selected or left, and when the page holding the carousel appears or disappears.
   /// </summary>
   public class CarouselTabbedView : ContentView
   {
      private readonly Grid _header = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
      private readonly Grid _content = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
      private readonly List<Image> _headerImages = new List<Image>();

      private IList<TabViewBase> _itemsSource;
      private int _position = -1;

      /// <summary>
      /// The page whose Appearing and Disappearing are passed on to the tabs.
      /// </summary>
      private Page _page;

      /// <summary>
      /// The topmost ancestor while the carousel is not yet inside a page; its parent is awaited.
      /// </summary>
      private Element _watchedAncestor;

      public CarouselTabbedView()
      {
         var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
         grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
         grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
         grid.Children.Add(_header, 0, 0);
         grid.Children.Add(_content, 0, 1);
         Content = grid;
      }

      /// <summary>
      /// The tabs, in header order. Setting it builds the header and content and selects the
      /// first tab.
      /// </summary>
      public IList<TabViewBase> ItemsSource
      {
         get { return _itemsSource; }
         set
         {
            _itemsSource = value;
            _position = -1;
            Build();
            Position = 0;
         }
      }

      /// <summary>
      /// Index of the selected tab. Setting it to another valid index calls OnBeingInactiveTab on
      /// the tab left and OnBeingActiveTab on the tab selected.
      /// </summary>
      public int Position
      {
         get { return _position; }
         set
         {
            if (_itemsSource == null || value < 0 || value >= _itemsSource.Count || value == _position)
               return;

            if (_position >= 0 && _position < _itemsSource.Count)
               _itemsSource[_position].OnBeingInactiveTab();

            _position = value;
            _itemsSource[_position].OnBeingActiveTab();
            UpdateHeaderImages();
         }
      }

      private void Build()
      {
         _header.Children.Clear();
         _header.ColumnDefinitions.Clear();
         _content.Children.Clear();
         _headerImages.Clear();

         if (_itemsSource == null)
            return;

         for (int i = 0; i < _itemsSource.Count; i++)
         {
            TabViewBase tab = _itemsSource[i];
            int index = i;

            var image = new Image { HeightRequest = 30, Aspect = Aspect.AspectFit };
            var cell = new StackLayout
            {
               Spacing = 0,
               Padding = new Thickness(0, 5),
               Children =
               {
                  image,
                  new Label { Text = tab.Title, HorizontalTextAlignment = TextAlignment.Center }
               }
            };
            cell.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Position = index) });

            _header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            _header.Children.Add(cell, i, 0);
            _headerImages.Add(image);
            _content.Children.Add(tab);
         }
      }

      private void UpdateHeaderImages()
      {
         for (int i = 0; i < _headerImages.Count && i < _itemsSource.Count; i++)
            _headerImages[i].Source = i == _position ? _itemsSource[i].ActiveImage : _itemsSource[i].InactiveImage;
      }

      protected override void OnParentSet()
      {
         base.OnParentSet();
         FindPage();
      }

      /// <summary>
      /// Looks for the page among the ancestors. While the topmost ancestor has no parent yet,
      /// as when the carousel is added to a layout that is not yet in its page, that ancestor is
      /// watched and the search runs again once it gets one.
      /// </summary>
      private void FindPage()
      {
         if (_watchedAncestor != null)
         {
            _watchedAncestor.PropertyChanged -= OnAncestorPropertyChanged;
            _watchedAncestor = null;
         }

         Element element = Parent;
         while (element != null && !(element is Page) && element.Parent != null)
            element = element.Parent;

         Page page = element as Page;
         if (page != _page)
         {
            if (_page != null)
            {
               _page.Appearing -= OnPageAppearing;
               _page.Disappearing -= OnPageDisappearing;
            }

            _page = page;

            if (_page != null)
            {
               _page.Appearing += OnPageAppearing;
               _page.Disappearing += OnPageDisappearing;
            }
         }

         if (page == null && element != null)
         {
            _watchedAncestor = element;
            _watchedAncestor.PropertyChanged += OnAncestorPropertyChanged;
         }
      }

      private void OnAncestorPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName == nameof(Parent))
            FindPage();
      }

      private void OnPageAppearing(object sender, EventArgs e)
      {
         foreach (TabViewBase tab in _itemsSource?.ToList() ?? new List<TabViewBase>())
            tab.OnAppearing();
      }

      private void OnPageDisappearing(object sender, EventArgs e)
      {
         foreach (TabViewBase tab in _itemsSource?.ToList() ?? new List<TabViewBase>())
            tab.OnDisappearing();
      }
   }
}
