/*
 * Shows the logged-in user's name and a footer year, and sends each reading or log button to its
 * menu entry only when at least one site exists. Each click handler passes its menu id and an
 * alert title to one shared check, which alerts when there are no sites and otherwise sends a
 * navigation message on the default messenger. Exit asks for confirmation first.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.Messaging;
using DallaZa.Models;
using DallaZa.Services;

namespace DallaZa.Views
{
    public partial class Dashboard : ContentPage
    {
        private readonly IAppService _appService;

        public Dashboard(IAppService appService)
        {
            InitializeComponent();
            this._appService = appService;
            // The constructor blocks on the user lookup, so the name label is filled in before the
            // page is shown.
            AppUser user = _appService.GetUser().Result;
            lblLoggedInUserName.Text = user.FirstName + " " + user.LastName;

            // ✅ SET FOOTER YEAR
            int year = DateTime.Now.Year;
            FooterLabel.Text = $"© {year} Zalnovan. All rights reserved.";
        }
        async Task CheckSitesAndNavigateAsync(int menuId, string alertTitle)
        {
            var sites = await _appService.GetSites();
            if (sites.Count < 1)
            {
                await DisplayAlertAsync(alertTitle, "No sites found. Please contact an administrator.", "OK");
                return;
            }
            // Only the numeric menu id travels in the message; the receiver decides how to
            // navigate.
            WeakReferenceMessenger.Default.Send(new NavigateMenuMessage(menuId));
        }
        private async void FixedReadings_Clicked(object sender, EventArgs e) => await CheckSitesAndNavigateAsync((int)MenuItemType.FixedReadings, "Fixed Temperature Readings");
        private async void RandomReadings_Clicked(object sender, EventArgs e) => await CheckSitesAndNavigateAsync((int)MenuItemType.RandomReadings, "Random Temperature Readings");
        private async void QuarterlyReadings_Clicked(object sender, EventArgs e) => await CheckSitesAndNavigateAsync((int)MenuItemType.QuarterlyReadings, "Quarterly Temperature Readings");
        private async void TMVReadings_Clicked(object sender, EventArgs e) => await CheckSitesAndNavigateAsync((int)MenuItemType.TMVReadings, "TMV Temperature Readings");
        private async void FlushingLogs_Clicked(object sender, EventArgs e) => await CheckSitesAndNavigateAsync((int)MenuItemType.FlushingLogs, "Flushing Logs");

        private async void Exit_Clicked(object sender, EventArgs e)
        {
            bool? exit = await DisplayAlertAsync("Exit App", "Are you sure you want to exit?", "Yes", "No");
            // Comparing with true makes a null answer count as No.
            if (exit == true)
            {
                Application.Current?.Quit();
            }
        }
    }
}
