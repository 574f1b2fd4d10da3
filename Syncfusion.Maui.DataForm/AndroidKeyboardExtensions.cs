namespace Syncfusion.Maui.DataForm
{
#if ANDROID
    internal static class AndroidKeyboardExtensions
    {
        /// <summary>
        /// Does nothing when the view has no context. "input_method" is the Android input method
        /// service name.
        /// </summary>
        internal static void ShowKeyboard(this Android.Views.View view)
        {
            if (view.Context == null)
            {
                return;
            }

            // The using disposes only the managed wrapper of the system service.
            using (var inputMethodManager = (Android.Views.InputMethods.InputMethodManager?)view.Context.GetSystemService("input_method"))
            {
                inputMethodManager?.ShowSoftInput(view, 0);
            }
        }

        internal static void HideKeyboard(this Android.Views.View view)
        {
            if (view.Context == null)
            {
                return;
            }

            // Hiding works from the view's window token, so the view does not need to hold focus.
            using (var inputMethodManager = (Android.Views.InputMethods.InputMethodManager?)view.Context.GetSystemService("input_method"))
            {
                inputMethodManager?.HideSoftInputFromWindow(view.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }
        }
    }
#endif
}
