// Stands in for the company's API server: starts the stand-in where --urls says, with the data file
// named by the configuration key DataFile (default: data.json next to the binary).
ApiServer.ApiApp.Create(args).Run();
