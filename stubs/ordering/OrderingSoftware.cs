// Stand-in for the restaurant's ordering software (a host program). As the real one does, it
// starts SCANER (through SCANERLauncher.exe, with LD_PRELOAD=libserialpty.so) with its own
// window handle as SCANER's first argument, and learns SCANER's handle from SCANER's first
// message. For message 1280 with a station number n it reads T<n>.txt from SCANER's receive
// folder, writes its answer R<n>.txt in the layout SCANER reads (made from what the T file
// holds: its type code, order number and what was ordered), and posts 1280 with n back.
// Message 11 (send fresh exports) is answered with 11; WM_CLOSE from SCANER ends it.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace OrderingSoftware
{
    public class MainForm : Form
    {
        [DllImport("user32.dll")]
        static extern void PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        readonly ListBox log = new ListBox { Dock = DockStyle.Fill };
        readonly string dir = AppDomain.CurrentDomain.BaseDirectory;
        readonly Dictionary<string, List<string>> tables = new Dictionary<string, List<string>>();
        IntPtr scaner = IntPtr.Zero;

        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }

        public MainForm()
        {
            Text = "点菜软件 (stand-in)";
            Width = 600;
            Height = 300;
            Controls.Add(log);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ProcessStartInfo psi = new ProcessStartInfo("mono", "SCANERLauncher.exe " + Handle.ToInt32());
            psi.WorkingDirectory = dir;
            psi.UseShellExecute = false;
            psi.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(dir, "libserialpty.so");
            Process.Start(psi);
            Log("started SCANER, my handle " + Handle.ToInt32());
        }

        void Log(string s)
        {
            Console.WriteLine(s);
            log.Items.Add(DateTime.Now.ToString("HH:mm:ss ") + s);
            log.TopIndex = log.Items.Count - 1;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 1280)
            {
                int n = m.LParam.ToInt32();
                if (scaner == IntPtr.Zero)
                {
                    scaner = m.LParam;
                    Log("SCANER's handle " + n);
                }
                else
                {
                    Log("message " + n);
                    if (n == 11 || Answer(n)) PostMessage(scaner, 1280, 0, n);
                }
                return;
            }
            if (m.Msg == 16)
                Log("WM_CLOSE");
            base.WndProc(ref m);
        }

        string ReceiveFolder()
        {
            Configuration config = ConfigurationManager.OpenExeConfiguration(Path.Combine(dir, "SCANER.exe"));
            KeyValueConfigurationElement e = config.AppSettings.Settings["ssFileSaveDir"];
            return e != null && e.Value.Length > 0 ? e.Value : dir + "txt/";
        }

        /// <summary>Answers T(n).txt with R(n).txt when the T file is newer than the last answer.</summary>
        bool Answer(int n)
        {
            string folder = ReceiveFolder();
            string t = folder + "T" + n + ".txt", r = folder + "R" + n + ".txt";
            if (!File.Exists(t) || (File.Exists(r) && File.GetLastWriteTime(r) > File.GetLastWriteTime(t)))
                return false;
            string[] lines = File.ReadAllLines(t, Encoding.Default);
            string type = lines[0].Substring(0, Math.Min(4, lines[0].Length)).Trim();
            string order = lines[0].Length > 5 ? lines[0].Substring(5).Trim() : "";
            List<string> answer = new List<string>();
            string[] f = lines.Length > 1 ? lines[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            string first = f.Length > 0 ? f[0] : "";
            switch (type)
            {
                case "DC":
                    List<string> dishes = new List<string>();
                    for (int i = 2; i < lines.Length; i++)
                    {
                        string[] d = lines[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (d.Length > 2) dishes.Add(d[1] + " x" + d[2]);
                    }
                    if (!tables.ContainsKey(first)) tables[first] = new List<string>();
                    tables[first].AddRange(dishes);
                    answer.Add("点菜成功");
                    answer.Add("单号:" + order + " 台号:" + first + " 本次点菜:" + dishes.Count + "道 累计点菜:" + tables[first].Count + "道");
                    break;
                case "DL":
                    answer.Add("1 登录成功 " + first);
                    break;
                case "ZDCX": case "KXHZ": case "LBKX": case "THKX": case "YDHZ": case "THYD": case "GQLB":
                    answer.Add("台号:" + first + " 单号:" + order);
                    if (tables.ContainsKey(first)) answer.AddRange(tables[first]);
                    answer.Add("合计:" + (tables.ContainsKey(first) ? tables[first].Count : 0) + "道");
                    break;
                default:
                    answer.Add(type + "成功 单号:" + order + " " + first);
                    break;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(type.PadRight(5) + order.PadRight(5) + "\r\n");
            foreach (string a in answer) sb.Append(a + "\r\n");
            File.WriteAllText(r, sb.ToString(), Encoding.Default);
            Log("T" + n + ".txt " + type + " " + order + " " + first + " -> " + string.Join(" / ", answer.ToArray()));
            return true;
        }
    }
}
