/*
 * Code-behind for a settings page that builds a view model around the page's SampleLabel, makes it
 * the binding context, and then forwards page size changes and slider moves to it.
 */
using System;
using Bridetia.Mobile.Services;
using Bridetia.Mobile.XamarinCommon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MinoVel.Features
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settings : ContentPage
    {
        private SettingsViewModel _viewModel { get; }

        public Settings()
        {
            try
            {
                InitializeComponent();
                // SampleLabel is created by InitializeComponent, so it must run first.
                BindingContext = _viewModel = new SettingsViewModel(SampleLabel);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            _viewModel.OnResize(width, height);
        }

        private void Slider_OnValueChanged(object sender, ValueChangedEventArgs e)
        {
            // The command gets a null parameter; the slider's new value isn't passed along.
            _viewModel.ValueChangedCommand.Execute(null);
        }
    }
}
