using System.Collections.ObjectModel;

namespace Syncfusion.Maui.DataForm
{
    /// <summary>
    /// Provides data for the <see cref="SfDataForm.ValidateForm"/> event.
    /// </summary>
    /// <remarks>
    /// The <see cref="DataFormValidateFormEventArgs"/> class contains information about committed data during form validation.
    /// It is used with the <see cref="SfDataForm.ValidateForm"/> event to provide information about the committed data.
    /// </remarks>
    public class DataFormValidateFormEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the error message dictionary. The key represents the field name, and the value is the error message.
        /// </summary>
        /// <value>
        /// A read-only dictionary containing field names as keys and their corresponding error messages as values.
        /// </value>
        public ReadOnlyDictionary<string, string>? ErrorMessage { get; internal set; }

        /// <summary>
        /// Gets the new values dictionary. The key represents the property name, and the value is the committed input value.
        /// </summary>
        /// <value>
        /// A read-only dictionary containing property names as keys and their corresponding new values as values.
        /// </value>
        public ReadOnlyDictionary<string, object?>? NewValues { get; internal set; }

        /// <summary>
        /// Gets the data object.
        /// </summary>
        /// <value>
        /// The updated data object.
        /// </value>
        public object? DataObject { get; internal set; }
    }

    /// <summary>
    /// Provides data for the <see cref="SfDataForm.ValidateProperty"/> event.
    /// </summary>
    /// <remarks>
    /// The <see cref="DataFormValidatePropertyEventArgs"/> class contains information about the validation of a specific property
    /// in the <see cref="SfDataForm"/>. It is used with the <see cref="SfDataForm.ValidateProperty"/> event to
    /// provide validation information about the property being committed.
    /// </remarks>
    public class DataFormValidatePropertyEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFormValidatePropertyEventArgs"/> class.
        /// </summary>
        public DataFormValidatePropertyEventArgs()
        {
            ErrorMessage = string.Empty;
            ValidMessage = string.Empty;
            PropertyName = string.Empty;
        }

        /// <summary>
        /// Gets or sets the error message of the property in the validation.
        /// </summary>
        /// <value>
        /// The error message to be displayed when validation fails.
        /// </value>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the valid message of the property in the validation.
        /// </summary>
        /// <value>
        /// The valid message to be displayed when validation succeeds.
        /// </value>
        public string ValidMessage { get; set; }

        /// <summary>
        /// Gets or sets the validation of the property has passed or failed.
        /// </summary>
        /// <value>
        /// <see langword="True"/> if the validation passed; otherwise, <see langword="false"/>.
        /// </value>
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets the name of the property being validated.
        /// </summary>
        /// <value>
        /// The name of the property being validated.
        /// </value>
        public string PropertyName { get; internal set; }

        /// <summary>
        /// Gets the current value of the property being validated.
        /// </summary>
        /// <value>
        /// The current value of the property being validated.
        /// </value>
        public object? CurrentValue { get; internal set; }

        /// <summary>
        /// Gets the new value of the property being validated.
        /// </summary>
        /// <value>
        /// The new value of the property being validated.
        /// </value>
        public object? NewValue { get; internal set; }
    }
}
