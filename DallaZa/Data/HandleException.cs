/*
 * Shows an exception's message to the user in a one-button alert, run on the UI thread so it can
 * be awaited from background work.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace DallaZa.Data
{
    public static class HandleException
    {
        public static async Task HandleExceptionAsync(Exception ex, string title = "Error")
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Application.Current.MainPage.DisplayAlertAsync(
                    title,
                    ex.Message,
                    "OK");
            });
        }
    }

}
