using System.Globalization;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;
namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Represents a numeric editor item in a data form.
    /// </summary>
    /// <remarks>
    /// The <see cref="DataFormNumericItem"/> class defines the structure and behavior of
    /// numeric editor fields within a data form, allowing users to input numeric values.
    /// This class inherits from <see cref="DataFormTextEditorItem"/> and provides additional
    /// properties to customize numeric input behavior, such as minimum and maximum values.
    /// </remarks>
    /// <example>
    /// The following example demonstrates how to create and configure a numeric editor item
    /// within a <see cref="SfDataForm"/>.
    ///
    /// ```xaml
    /// <DataFormNumericItem FieldName="Age"
    ///                      LabelText="Age"
    ///                      Minimum="0"
    ///                      Maximum="120"
    ///                      UpDownPlacementMode="Right" />
    /// ```
    /// </example>
    public class DataFormNumericItem : DataFormTextEditorItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormNumericItem"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor sets up the default initialization for the <see cref="DataFormNumericItem"/>,
        /// including theme resource initialization, editor type configuration, and numeric keyboard setup.
        /// </remarks>
        public DataFormNumericItem()
        {
            ThemeElement.InitializeThemeResources(this, "SfDataFormTheme");
            EditorType = DataFormEditorType.Numeric;
            Keyboard = Keyboard.Numeric;
        }

        /// <summary>
        /// Gets or sets the value indicating whether the data form numeric item allows null values.
        /// </summary>
        /// <value>
        /// A boolean value indicating whether the data form numeric item allows null values.
        /// The default value is <see langword="true"/>.
        /// </value>
        /// <example>
        /// The following example demonstrates how to configure a <see cref="DataFormNumericItem"/> with null value support enabled in a <see cref="SfDataForm"/>.
        /// XAML
        /// <code>
        /// <![CDATA[
        /// <dataForm:SfDataForm  x:Name="DataForm"
        ///                       DataObject="{Binding NumericNullableValueContent}">
        ///     <dataForm:SfDataForm.CommitMode>OnLostFocus</dataForm:SfDataForm.CommitMode>
        ///          <dataForm:SfDataForm.Items>
        ///              <dataForm:DataFormNumericItem FieldName="AmountInvested" AllowNull="True" MaximumNumberDecimalDigits="3"/>
        ///           </dataForm:SfDataForm.Items>
        ///       </dataForm:SfDataForm>
        /// ]]>
        /// </code>
        /// C#
        /// <code>
        /// <![CDATA[
        ///  SfDataForm DataForm = new SfDataForm();
        ///  DataFormNumericItem AmountInvestedItem = new DataFormNumericItem();
        ///  AmountInvestedItem.FieldName = "AmountInvested";
        /// AmountInvestedItem.AllowNull = true;
        /// AmountInvestedItem.MaximumNumberDecimalDigits = 3;
        ///     DataForm.Items.Add(AmountInvestedItem);
        /// ]]>
        /// </code>
        /// </example>

        public bool AllowNull
        {
            get { return (bool)GetValue(AllowNullProperty); }
            set { SetValue(AllowNullProperty, value); }
        }

        /// <summary>
        /// Gets or sets the custom format for the numeric editor.
        /// </summary>
        /// <value>
        /// The custom format for the numeric editor. The default value is <see langword="null"/>.
        /// </value>
        /// <remarks>
        /// The <see cref="CustomFormat"/> property determines how the numeric value is formatted in the editor.
        /// You can set this property to any valid numeric format string to control the display of numeric values.
        /// </remarks>
        /// <example>
        /// The following example demonstrates how to set the <see cref="CustomFormat"/> property in XAML:
        /// <code>
        /// <![CDATA[
        /// <dataForm:DataFormNumericItem CustomFormat="C2" />
        /// ]]>
        /// </code>
        /// The following example demonstrates how to set the <see cref="CustomFormat"/> property in C#:
        /// <code>
        /// <![CDATA[
        /// DataFormNumericItem numericItem = new DataFormNumericItem();
        /// numericItem.CustomFormat = "C2";
        /// ]]>
        /// </code>
        /// </example>
        public string? CustomFormat
        {
            get { return (string?)GetValue(CustomFormatProperty); }
            set { SetValue(CustomFormatProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum value allowed for the numeric editor.
        /// </summary>
        /// <value>
        /// The maximum value allowed for the numeric editor. The default value is <see cref="double.MaxValue"/>.
        /// </value>
        public double Maximum
        {
            get { return (double)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the minimum value allowed for the numeric editor.
        /// </summary>
        /// <value>
        /// The minimum value allowed for the numeric editor. The default value is <see cref="double.MinValue"/>.
        /// </value>
        public double Minimum
        {
            get { return (double)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        /// <summary>
        /// Gets or sets the culture used for formatting and parsing numeric values.
        /// </summary>
        /// <value>
        /// The culture used for formatting and parsing numeric values. The default value is <see cref="System.Globalization.CultureInfo.CurrentUICulture"/>.
        /// </value>
        /// <remarks>
        /// The <see cref="Culture"/> property determines how numeric values are formatted and parsed within the numeric editor.
        /// You can set this property to any valid <see cref="System.Globalization.CultureInfo"/> instance to ensure the correct localization of numeric values.
        /// </remarks>
        /// <example>
        /// The following example demonstrates how to set the <see cref="Culture"/> property in XAML:
        /// <code>
        /// <![CDATA[
        /// <dataForm:DataFormNumericItem Culture="{x:Static globalization:CultureInfo.InvariantCulture}" />
        /// ]]>
        /// </code>
        /// The following example demonstrates how to set the <see cref="Culture"/> property in C#:
        /// <code>
        /// <![CDATA[
        /// DataFormNumericItem numericItem = new DataFormNumericItem();
        /// numericItem.Culture = System.Globalization.CultureInfo.InvariantCulture;
        /// ]]>
        /// </code>
        /// </example>
        public CultureInfo Culture
        {
            get { return (CultureInfo)GetValue(CultureProperty); }
            set { SetValue(CultureProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the clear button should be displayed in the numeric editor.
        /// </summary>
        /// <value>
        /// A boolean value indicating whether the clear button should be displayed.
        /// The default value is <see langword="true"/>.
        /// </value>
        public bool ShowClearButton
        {
            get { return (bool)GetValue(ShowClearButtonProperty); }
            set { SetValue(ShowClearButtonProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount by which the value of the numeric editor changes when the small change button is pressed.
        /// </summary>
        /// <value>
        /// The amount by which the value changes when the small change button is pressed. The default value is 1.
        /// </value>
        public double SmallChange
        {
            get { return (double)GetValue(SmallChangeProperty); }
            set { SetValue(SmallChangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the amount by which the value of the numeric editor changes when the large change button is pressed.
        /// </summary>
        /// <value>
        /// The amount by which the value changes when the large change button is pressed. The default value is 10.
        /// </value>
        public double LargeChange
        {
            get { return (double)GetValue(LargeChangeProperty); }
            set { SetValue(LargeChangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the placement mode of the up-down buttons in the numeric editor.
        /// </summary>
        /// <value>
        /// An <see cref="NumericEditorUpDownPlacementMode"/> value that specifies the placement mode of the up-down buttons.
        /// The default value is <see cref="NumericEditorUpDownPlacementMode.Hidden"/>.
        /// </value>
        public NumericEditorUpDownPlacementMode UpDownPlacementMode
        {
            get { return (NumericEditorUpDownPlacementMode)GetValue(UpDownPlacementModeProperty); }
            set { SetValue(UpDownPlacementModeProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="AllowNull"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="AllowNull"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="AllowNullProperty"/> is a static field that represents the bindable property
        /// for the <see cref="AllowNull"/> property. This property allows the data form numeric item to accept null values.
        /// </remarks>
        public static readonly BindableProperty AllowNullProperty =
          BindableProperty.Create(nameof(AllowNull), typeof(bool), typeof(DataFormNumericItem), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="CustomFormat"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="CustomFormat"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="CustomFormatProperty"/> is a static field that represents the bindable property for the <see cref="CustomFormat"/> property.
        /// It determines how numeric values are formatted in the editor.
        /// </remarks>
        public static readonly BindableProperty CustomFormatProperty =
            BindableProperty.Create(nameof(CustomFormat), typeof(string), typeof(DataFormNumericItem), null,BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="Culture"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="Culture"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="CultureProperty"/> is a static field that represents the bindable property for the <see cref="Culture"/> property.
        /// It determines how numeric values are formatted and parsed within the numeric editor.
        /// </remarks>
        public static readonly BindableProperty CultureProperty =
            BindableProperty.Create(nameof(Culture), typeof(CultureInfo), typeof(DataFormNumericItem), CultureInfo.CurrentUICulture,BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="Maximum"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="Maximum"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="MaximumProperty"/> is a static field that represents the bindable property for the <see cref="Maximum"/> property.
        /// It defines the maximum allowed value for the numeric editor.
        /// </remarks>
        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(double), typeof(DataFormNumericItem), double.MaxValue,BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="Minimum"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="Minimum"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="MinimumProperty"/> is a static field that represents the bindable property for the <see cref="Minimum"/> property.
        /// It defines the minimum allowed value for the numeric editor.
        /// </remarks>
        public static readonly BindableProperty MinimumProperty =
            BindableProperty.Create(nameof(Minimum), typeof(double), typeof(DataFormNumericItem), double.MinValue,BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="ShowClearButton"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="ShowClearButton"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="ShowClearButtonProperty"/> is a static field that represents the bindable property for the <see cref="ShowClearButton"/> property.
        /// It determines whether the clear button is displayed in the numeric editor.
        /// </remarks>
        public static readonly BindableProperty ShowClearButtonProperty =
            BindableProperty.Create(nameof(ShowClearButton), typeof(bool), typeof(DataFormNumericItem), true, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="SmallChange"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="SmallChange"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="SmallChangeProperty"/> is a static field that represents the bindable property for the <see cref="SmallChange"/> property.
        /// It defines the amount by which the numeric value changes when the small change button is pressed.
        /// </remarks>
        public static readonly BindableProperty SmallChangeProperty =
            BindableProperty.Create(nameof(SmallChange), typeof(double), typeof(DataFormNumericItem), 1.0,BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="LargeChange"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="LargeChange"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="LargeChangeProperty"/> is a static field that represents the bindable property for the <see cref="LargeChange"/> property.
        /// It defines the amount by which the numeric value changes when the large change button is pressed.
        /// </remarks>
        public static readonly BindableProperty LargeChangeProperty =
            BindableProperty.Create(nameof(LargeChange), typeof(double), typeof(DataFormNumericItem), 10.0, BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="UpDownPlacementMode"/> bindable property.
        /// </summary>
        /// <value>
        /// The identifier for the <see cref="UpDownPlacementMode"/> bindable property.
        /// </value>
        /// <remarks>
        /// The <see cref="UpDownPlacementModeProperty"/> is a static field that represents the bindable property for the <see cref="UpDownPlacementMode"/> property.
        /// It defines the placement mode of the up-down buttons in the numeric editor.
        /// </remarks>
        public static readonly BindableProperty UpDownPlacementModeProperty =
          BindableProperty.Create(nameof(UpDownPlacementMode), typeof(NumericEditorUpDownPlacementMode), typeof(DataFormNumericItem), NumericEditorUpDownPlacementMode.Hidden, BindingMode.TwoWay);

    }
}
