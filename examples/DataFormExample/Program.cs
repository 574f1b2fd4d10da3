// Runs the example on the headless phone (stubs/Device) and reads typed commands
// (one per line, "help" lists them) from standard input until it ends or "quit".
using var phone = new DeviceHost.Phone(DataFormExample.MauiProgram.CreateMauiApp, Console.Out);
phone.Start();
phone.Run(Console.In, echo: Console.IsInputRedirected);
