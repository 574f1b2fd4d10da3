// Stand-in for Syncfusion.Maui.DataGrid's DataGridStyle (package Syncfusion.Maui.DataGrid, not served here):
// the colours and font sizes of the header row and the rows; bindable, so pages can give them AppThemeBindings.

namespace Syncfusion.Maui.DataGrid
{
    /// <summary>
    /// The colours and font sizes of a <see cref="SfDataGrid"/>.
    /// </summary>
    public class DataGridStyle : BindableObject
    {
        /// <summary>Identifies the <see cref="HeaderRowBackground"/> bindable property.</summary>
        public static readonly BindableProperty HeaderRowBackgroundProperty = Create(nameof(HeaderRowBackground), Colors.White);

        /// <summary>Identifies the <see cref="HeaderRowTextColor"/> bindable property.</summary>
        public static readonly BindableProperty HeaderRowTextColorProperty = Create(nameof(HeaderRowTextColor), Colors.Black);

        /// <summary>Identifies the <see cref="RowBackground"/> bindable property.</summary>
        public static readonly BindableProperty RowBackgroundProperty = Create(nameof(RowBackground), Colors.White);

        /// <summary>Identifies the <see cref="AlternateRowBackground"/> bindable property.</summary>
        public static readonly BindableProperty AlternateRowBackgroundProperty = Create(nameof(AlternateRowBackground), Colors.White);

        /// <summary>Identifies the <see cref="RowTextColor"/> bindable property.</summary>
        public static readonly BindableProperty RowTextColorProperty = Create(nameof(RowTextColor), Colors.Black);

        /// <summary>Identifies the <see cref="HeaderRowFontSize"/> bindable property.</summary>
        public static readonly BindableProperty HeaderRowFontSizeProperty = Create(nameof(HeaderRowFontSize), 14d);

        /// <summary>Identifies the <see cref="RowFontSize"/> bindable property.</summary>
        public static readonly BindableProperty RowFontSizeProperty = Create(nameof(RowFontSize), 14d);

        /// <summary>Identifies the <see cref="GridLineColor"/> bindable property.</summary>
        public static readonly BindableProperty GridLineColorProperty = Create(nameof(GridLineColor), Colors.LightGray);

        /// <summary>Identifies the <see cref="HeaderGridLineColor"/> bindable property.</summary>
        public static readonly BindableProperty HeaderGridLineColorProperty = Create(nameof(HeaderGridLineColor), Colors.LightGray);

        /// <summary>Gets or sets the background of the header row.</summary>
        public Color HeaderRowBackground { get => (Color)GetValue(HeaderRowBackgroundProperty); set => SetValue(HeaderRowBackgroundProperty, value); }

        /// <summary>Gets or sets the text colour of the header row.</summary>
        public Color HeaderRowTextColor { get => (Color)GetValue(HeaderRowTextColorProperty); set => SetValue(HeaderRowTextColorProperty, value); }

        /// <summary>Gets or sets the background of odd rows.</summary>
        public Color RowBackground { get => (Color)GetValue(RowBackgroundProperty); set => SetValue(RowBackgroundProperty, value); }

        /// <summary>Gets or sets the background of even rows.</summary>
        public Color AlternateRowBackground { get => (Color)GetValue(AlternateRowBackgroundProperty); set => SetValue(AlternateRowBackgroundProperty, value); }

        /// <summary>Gets or sets the text colour of the rows.</summary>
        public Color RowTextColor { get => (Color)GetValue(RowTextColorProperty); set => SetValue(RowTextColorProperty, value); }

        /// <summary>Gets or sets the font size of the header row.</summary>
        public double HeaderRowFontSize { get => (double)GetValue(HeaderRowFontSizeProperty); set => SetValue(HeaderRowFontSizeProperty, value); }

        /// <summary>Gets or sets the font size of the rows.</summary>
        public double RowFontSize { get => (double)GetValue(RowFontSizeProperty); set => SetValue(RowFontSizeProperty, value); }

        /// <summary>Gets or sets the colour of the lines between cells.</summary>
        public Color GridLineColor { get => (Color)GetValue(GridLineColorProperty); set => SetValue(GridLineColorProperty, value); }

        /// <summary>Gets or sets the colour of the lines between header cells.</summary>
        public Color HeaderGridLineColor { get => (Color)GetValue(HeaderGridLineColorProperty); set => SetValue(HeaderGridLineColorProperty, value); }

        private static BindableProperty Create<T>(string name, T defaultValue) => BindableProperty.Create(name, typeof(T), typeof(DataGridStyle), defaultValue);
    }
}
