// Stand-in for the shop's backend REST API and the wallet payment gateway, for running the BLL
// services on this machine: dotnet run --project stubs/BackendApi -- --urls http://127.0.0.1:5080
BackendApi.BackendApiStub.Build(args).Run();
