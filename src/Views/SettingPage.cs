/*
 * Builds a settings screen whose rows depend on the SettingType passed in. SetLayout picks
 * labelled groups for General, Episodes or Calendars and fills a scrollable stack through the
 * AddOption, AddOptionEnum, AddButton and AddSpace helpers. Each row binds a switch or button to a
 * property or command on the SettingViewModel, which becomes the page's BindingContext, so those
 * bindings resolve against it. The toolbar confirm item is bound to the view model's RightCommand.
 */
using Xamarin.Forms;
using static TvSeriesBook.Pages.Enums;
using TvSeriesBook.Themes;
using TvSeriesBook.Helpers;
using TvSeriesBook.Converters;
using TvSeriesBook.ViewModels;

namespace TvSeriesBook.Views {
	class SettingPage : BasePage {
		/// <summary>
		/// Outer page content that holds the ScrollView; _myContentLayout is the inner stack inside
		/// the scroll, and every helper appends its rows there.
		/// </summary>
		StackLayout ContentLayout;
		StackLayout _myContentLayout;
		/// <summary>
		/// Chooses which group of rows SetLayout builds; a value matched by no case leaves the
		/// scroll empty.
		/// </summary>
		readonly SettingType _settings;
		/// <summary>
		/// When context is null, the base constructor receives a fresh SettingViewModel, and the
		/// next line recovers that same instance from BaseViewModel, so the page and its base share
		/// one view model.
		/// </summary>
		public SettingPage(SettingType settings, SettingViewModel context) : base(context ?? new SettingViewModel()) {
			_settings = settings;
			context = context ?? (SettingViewModel)BaseViewModel;

			BaseViewModel = context;
			BindingContext = context;
			// Gives the view model a reference back to this page.
			context.Page = this;
			NavigationPage.SetHasNavigationBar(this, true);
			// Runs after _settings is assigned, since the switch in SetLayout reads it.
			SetLayout();
			Title = AppResources.Settings;
			IconImageSource = "setting.png";
		}

		void SetLayout() {
			var confirm = new ToolbarItem(AppResources.Confirm, "confirm.png", () => {
			}, 0, 0);
			// The lambda passed above does nothing; the Command binding to RightCommand supplies
			// the tap action.
			confirm.SetBinding(MenuItem.CommandProperty, new Binding("RightCommand"));
			ToolbarItems.Add(confirm);

			ContentLayout = new StackLayout { BackgroundColor = MyThemeSelector.Instance.GetBackgroundColor() };
			var scroll = new ScrollView();
			ContentLayout.Children.Add(scroll);

			_myContentLayout= new StackLayout();
			scroll.Content = _myContentLayout;

			switch(_settings) {
			case SettingType.General:
				MyUiLibrarySL.AddLabel(AppResources.Layout, Color.White, LayoutOptions.Start,LayoutOptions.Center, 16d,5d,TextAlignment.Start,null,null, _myContentLayout);
				// All three switches bind the same LayoutOptions property, each with a different
				// enum name as converter parameter; EnumBooleanConverter maps between that
				// property and each switch's on state.
				AddOptionEnum(AppResources.Minimal, "LayoutOptions", LayoutOption.Small.ToString());
				AddOptionEnum(AppResources.Medium, "LayoutOptions", LayoutOption.Medium.ToString());
				AddOptionEnum(AppResources.Big, "LayoutOptions", LayoutOption.Big.ToString());
				AddSpace();
				MyUiLibrarySL.AddLabel(AppResources.Filter, Color.White, LayoutOptions.Start, LayoutOptions.Center, 16d, 5d, TextAlignment.Start, null, null, _myContentLayout);
				AddOptionEnum(AppResources.ShowAll, "FilterOption", FilterOption.All.ToString());
				AddOptionEnum(AppResources.HideCompleted, "FilterOption", FilterOption.NotFinished.ToString());
				AddSpace();
				MyUiLibrarySL.AddLabel(AppResources.General, Color.White, LayoutOptions.Start,LayoutOptions.Center, 16d, 5d, TextAlignment.Start, null, null, _myContentLayout);
				AddOption(AppResources.SearchYourSeries,"AddLocalSearch");
				AddOption(AppResources.ShowImages, "ShowImages", "The images are from TVmaze so we cannot control them. Enabling this option you declare you are fully responsible for the usage of the images. The copyright belongs to the owner of the images. Wo don't accept any responsability for these images. If you own the copyright of the images and you are not happy with their usage you should contact directly Tv Maze");
				AddSpace();
				// The button's Command binds to ReloadTvSeriesList on the view model.
				AddButton("Reload Tv Series List", "Reload", "ReloadTvSeriesList");
				break;
			case SettingType.Episodes:
				MyUiLibrarySL.AddLabel(AppResources.Episodes, Color.White, LayoutOptions.Start, LayoutOptions.Center, 16d, 5d, TextAlignment.Start, null, null, _myContentLayout);
				AddOption(AppResources.ShowOnlyEpisodesToSee, "ShowOnlyToSee");
				break;
			case SettingType.Calendars:
				MyUiLibrarySL.AddLabel(AppResources.Summary, Color.White, LayoutOptions.Start, LayoutOptions.Center, 16d, 5d, TextAlignment.Start, null, null, _myContentLayout);
				AddOption(AppResources.ShowSummary, "ShowSummary");
				AddOption(AppResources.AskConfirmation, "AskConfirmation");
				break;
			}
			// Content is set only after every row has been added to the scroll.
			Content = ContentLayout;
		}

		/// <summary>
		/// Adds a row with a title label on the left and a gray button pushed right by
		/// EndAndExpand, followed by a 1-unit light gray separator line.
		/// </summary>
		void AddButton(string optionTitle, string buttonText, string binding) {
			StackLayout layout= new StackLayout { Orientation = StackOrientation.Horizontal };
			MyUiLibrarySL.AddLabel(optionTitle, Color.White, LayoutOptions.Start,LayoutOptions.Center, 14d,new Thickness(20,5,5,5), TextAlignment.Start, null, null, layout);
			var button = MyUiLibrarySL.AddButton(buttonText,Color.White,Color.FromRgb(100,100,100),LayoutOptions.EndAndExpand,LayoutOptions.Center, 14d,0,0);
			layout.Children.Add(button);
			button.Margin = 5;
			button.SetBinding(Button.CommandProperty, binding);
			layout.Children.Add(button);
			var line=  new BoxView {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 1,
				BackgroundColor = Color.LightGray,
				Margin = new Thickness(7, 2)
			};
			_myContentLayout.Children.Add(layout);
			_myContentLayout.Children.Add(line);
			// A headless layout is left out of the native view tree; only the row stack is made
			// headless, not its label or controls.
			if (MyController.UseCompressedLayout) {
				CompressedLayout.SetIsHeadless(layout, true);
			}
		}

		void AddSpace() {
			// Transparent box used only as a vertical gap between groups.
			var space = MyUiLibrarySL.AddBoxView(Color.Transparent, 100, 20, 5);
			_myContentLayout.Children.Add(space);
		}

		/// <summary>
		/// Builds a row like AddOption, but the switch uses a TwoWay binding through
		/// EnumBooleanConverter with bindingParam as converter parameter, so one enum property can
		/// drive several switches.
		/// </summary>
		void AddOptionEnum(string optionTitle, string binding, object bindingParam) {
			StackLayout layout= new StackLayout { Orientation = StackOrientation.Horizontal };
			MyUiLibrarySL.AddLabel(optionTitle, Color.White, LayoutOptions.Start, LayoutOptions.Center, 14d, new Thickness(20, 5, 5, 5), TextAlignment.Start, null, null, layout);
			var radio= MyUiLibrarySL.AddSwitch(LayoutOptions.EndAndExpand, LayoutOptions.Center);
			radio.Margin = 5;
			layout.Children.Add(radio);
			radio.SetBinding(Switch.IsToggledProperty, new Binding(binding, BindingMode.TwoWay, new EnumBooleanConverter(), bindingParam, null, null));
			var line=  new BoxView {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 1,
				BackgroundColor = Color.LightGray,
				Margin = new Thickness(7, 2)
			};
			_myContentLayout.Children.Add(layout);
			_myContentLayout.Children.Add(line);
			if (MyController.UseCompressedLayout) {
				CompressedLayout.SetIsHeadless(layout, true);
			}
		}

		/// <summary>
		/// Adds a titled switch bound directly to a property by path. When additionalText is
		/// non-empty, a small 8-point note label goes under the row before the separator, so the
		/// line closes the whole option.
		/// </summary>
		void AddOption(string optionTitle, string binding, string additionalText = null) {
			StackLayout layout= new StackLayout { Orientation = StackOrientation.Horizontal };
			MyUiLibrarySL.AddLabel(optionTitle, Color.White, LayoutOptions.Start,LayoutOptions.Center, 14d,new Thickness(20,5,5,5), TextAlignment.Start, null, null, layout);
			var switchbox= MyUiLibrarySL.AddSwitch(LayoutOptions.EndAndExpand, LayoutOptions.Center);
			layout.Children.Add(switchbox);
			switchbox.Margin = 5;
			// This string overload uses the property's default mode; Switch.IsToggled defaults to
			// TwoWay, so toggling writes back to the view model.
			switchbox.SetBinding(Switch.IsToggledProperty, binding);

			var line=  new BoxView {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = 1,
				BackgroundColor = Color.LightGray,
				Margin = new Thickness(7, 2)
			};
			_myContentLayout.Children.Add(layout);
			if(!string.IsNullOrEmpty(additionalText)) {
				MyUiLibrarySL.AddLabel(additionalText, Color.White, LayoutOptions.Start, LayoutOptions.Center, 8, new Thickness(20, 5, 5, 5), TextAlignment.Start, null, null, _myContentLayout);
			}
			_myContentLayout.Children.Add(line);
			if (MyController.UseCompressedLayout) {
				CompressedLayout.SetIsHeadless(layout, true);
			}
		}
	}
}
