/*
 * Example of the Flash host (Ixdario.Windows.AxHost): starts a player, listens to its events,
 * plays and shows it, calls a function of the movie with an object's fields as arguments, then
 * stops, hides and disposes of it. Here the player is the stand-in of stubs/FlashPlayer.
 */
using System;
using Ixdario.Windows.AxHost;

namespace Examples.FlashHostExample
{
    class Greeting
    {
        public string Text = "hello";
        public int Times = 2;
        public bool Loud = true;
        public object Extra = null;
    }

    static class Program
    {
        static void Main()
        {
            using (FlashHost host = new FlashHost())
            {
                host.ReadyStateChange += (s, e) => Console.WriteLine("ReadyStateChange {0}", e.NewState);
                host.Progress += (s, e) => Console.WriteLine("Progress {0}%", e.PercentDone);
                host.FlashCall += (s, e) => Console.WriteLine("FlashCall {0}", e.Request);
                host.FsCommand += (s, e) => Console.WriteLine("FsCommand {0} {1}", e.Command, e.Args);

                host.BeginInit();
                host.EndInit();
                host.Play();
                host.Show();
                Console.WriteLine("Answer {0}", host.CallFunction("greet", new Greeting()));
                host.Stop();
                host.Hide();
            }
        }
    }
}
