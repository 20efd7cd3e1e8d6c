// Stand-in for the Android device: `dotnet run --project stubs/Phone [--offline] [--push JSON] [--link URI]` starts the app, prints the screen, reads commands.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace Stubs.Phone
{
    static class Program
    {
        static async Task Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            using var phone = await Phone.StartAsync(args.Contains("--offline"), push: args.SkipWhile(a => a != "--push").Skip(1).FirstOrDefault(), link: args.SkipWhile(a => a != "--link").Skip(1).FirstOrDefault(), output: Console.Out);
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => Environment.Exit(143));
            using var interrupt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => Environment.Exit(130));
            Console.WriteLine(phone.Screen());
            Console.WriteLine(Phone.Usage);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                try { Console.WriteLine(await phone.Do(line)); }
                catch (Exception e) when (e is ArgumentException || e is FormatException || e is Newtonsoft.Json.JsonException) { Console.WriteLine(e.Message); }
            }
        }
    }
}
