// With the implicit MAUI usings these two names are ambiguous in DataFormTextStyle.cs; the text style implements the
// graphics ITextElement and its Font is the MAUI font.
global using ITextElement = Syncfusion.Maui.Graphics.Internals.ITextElement;
global using Font = Microsoft.Maui.Font;

[assembly: Microsoft.Maui.Controls.XmlnsDefinition("http://schemas.syncfusion.com/maui", "Syncfusion.Maui.DataForm")]
