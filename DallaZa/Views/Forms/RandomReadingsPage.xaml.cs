/*
 * Code-behind for a page that creates its own view model, refreshes it each time the page appears,
 * and opens a single-reading page when the create button is clicked.
 */
using System;
using Microsoft.Maui.Controls;
using DallaZa.ViewModels.Forms;
namespace DallaZa.Views.Forms;
public partial class RandomReadingsPage : ContentPage
{
public RandomReadingsPage()
	{
		InitializeComponent();
		BindingContext = new RandomReadingsViewModel();
	}

    protected override void OnAppearing()
    {
        base.OnAppearing();

        if (BindingContext is RandomReadingsViewModel vm)
        {
            // Runs on each appearance, including the return from a pushed page, not only at first
            // display.
            vm.RefreshCommand.Execute(null);
        }
    }

    public async void CreateNewRandomReading_Clicked(object sender, EventArgs e)
    {
        // Each click builds a fresh view model, so no state carries over between pushed pages.
        await Navigation.PushAsync(new RandomReadingPage(new RandomReadingViewModel()));
    }
}
