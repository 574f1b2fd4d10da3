// Stands in for the phone: runs the DallaZa app on the headless platform and reads typed commands
// (one per line, "help" lists them) from standard input until it ends or the app quits.
using var phone = new DeviceHost.Phone(DallaZa.MauiProgram.CreateMauiApp, Console.Out);
phone.Start();
phone.Run(Console.In, echo: Console.IsInputRedirected);
