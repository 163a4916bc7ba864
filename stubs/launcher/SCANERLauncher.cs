// Stand-in for Windows' serial events. Mono never raises SerialPort.DataReceived, so this
// launcher, copied beside SCANER.exe, runs SCANER.exe in its own AppDomain (whose entry
// assembly and configuration file stay SCANER's) and, as .NET Framework does, raises
// DataReceived on a pool thread for each open SerialPort of the open forms that has bytes to
// read, one event at a time per port. Each handler is called only while the port has bytes to
// read: .NET's Read(buffer, offset, 0) returns at once where Mono's waits for the next bytes,
// and a handler that finds nothing to read does nothing. SCANER's own code stays as it is.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace SCANERLauncher
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SCANER.exe");
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = exe + ".config";
            AppDomain domain = AppDomain.CreateDomain("SCANER", null, setup);
            domain.DoCallBack(SerialEvents.Start);
            return domain.ExecuteAssembly(exe, args);
        }
    }

    public static class SerialEvents
    {
        static readonly FieldInfo key = typeof(SerialPort).GetField("data_received", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly PropertyInfo events = typeof(System.ComponentModel.Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly object chars = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs),
            BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { SerialData.Chars }, null);
        static readonly Dictionary<SerialPort, bool> busy = new Dictionary<SerialPort, bool>();

        public static void Start()
        {
            Thread t = new Thread(Watch);
            t.IsBackground = true;
            t.Start();
        }

        static void Watch()
        {
            while (true)
            {
                Thread.Sleep(20);
                try
                {
                    foreach (SerialPort port in OpenPorts())
                    {
                        lock (busy)
                        {
                            if (busy.ContainsKey(port) || !port.IsOpen || port.BytesToRead == 0) continue;
                            busy[port] = true;
                        }
                        ThreadPool.QueueUserWorkItem(Raise, port);
                    }
                }
                catch (Exception)
                {
                    // a form or port closed while it was looked at: look again
                }
            }
        }

        static void Raise(object state)
        {
            SerialPort port = (SerialPort)state;
            try
            {
                Delegate handlers = ((System.ComponentModel.EventHandlerList)events.GetValue(port, null))[key.GetValue(port)];
                if (handlers == null) return;
                foreach (SerialDataReceivedEventHandler handler in handlers.GetInvocationList())
                {
                    if (port.IsOpen && port.BytesToRead > 0) handler(port, (SerialDataReceivedEventArgs)chars);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("DataReceived: " + ex);
            }
            finally
            {
                lock (busy) busy.Remove(port);
            }
        }

        static List<SerialPort> OpenPorts()
        {
            List<SerialPort> ports = new List<SerialPort>();
            List<Form> forms = new List<Form>();
            foreach (Form form in Application.OpenForms) forms.Add(form);
            foreach (Form form in forms)
            {
                foreach (FieldInfo field in form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                {
                    SerialPort port = field.GetValue(form) as SerialPort;
                    if (port != null && port.IsOpen) ports.Add(port);
                }
            }
            return ports;
        }
    }
}
