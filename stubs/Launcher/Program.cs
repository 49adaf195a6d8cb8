// The launcher of the Android device stand-in: it plays the phone for a person. It starts the
// app's launcher activity, then takes one command a line and prints the screen after each:
//   type ID TEXT | click ID | check ID | done ID | item N | press LABEL | choose N | back
//   network on|off | restart | quit
using System;
using Headless;

var device = new Device(typeof(LorvaVel.MainActivity).Assembly);
device.Start();
Console.Write(device.Screen());
for (string line; (line = Console.ReadLine()) != null && line != "quit";)
{
    try
    {
        device.Command(line.Trim());
    }
    catch (Exception e)
    {
        Console.WriteLine("! " + e.Message);
    }
    Console.Write(device.Screen());
}
