// Stand-in for the Windows Phone 7 runtime: on a phone the system starts the app; here the stand-in's build step
// compiles this entry point into the app, and it hands the app to the stand-in's host, with the console as screen and touch.
static class PhoneMain
{
    static void Main()
    {
        System.Console.OutputEncoding = System.Text.Encoding.UTF8;
        PhoneStandIn.Host.Start(typeof(PhoneMain).Assembly, System.Console.In, System.Console.Out).Run();
    }
}
