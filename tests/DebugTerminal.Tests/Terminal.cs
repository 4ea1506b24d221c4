using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DebugTerminal;
using MivelinLMMeasurementLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DebugTerminal.Tests
{
    /// <summary>Starts frmMain as Program does, over the stand-in meter, and reaches its controls and handlers.</summary>
    public sealed class Terminal : IDisposable
    {
        static Terminal()
        {
            string dir = Path.Combine(Path.GetTempPath(), "DebugTerminalTests" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("LocalAppData", dir);
        }

        public readonly frmMain Form = new frmMain();

        public Terminal() { Form.Show(); Application.DoEvents(); }

        public T Get<T>(string name) => (T)Field(name).GetValue(Form);
        public void Set(string name, object value) => Field(name).SetValue(Form, value);
        public object Call(string method, params object[] args) =>
            typeof(frmMain).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Form, args);
        public string Text => Get<RichTextBox>("richTxtTerminal").Text;

        public void Send(string command)
        {
            Get<TextBox>("textCommand").Text = command;
            Call("textCommand_KeyPress", Form, new KeyPressEventArgs('\r'));
        }

        private static FieldInfo Field(string name) => typeof(frmMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        public void Dispose() { Get<StreamWriter>("writer")?.Dispose(); Form.Dispose(); }
    }

    /// <summary>Puts a meter on the USB stand-in's bus for one test.</summary>
    public sealed class OnBus : IDisposable
    {
        private readonly Meter m_old = CoLMMeasurement.Bus[0];
        public readonly Meter Meter;
        public OnBus(Meter meter) { Meter = CoLMMeasurement.Bus[0] = meter; }
        public void Dispose() { CoLMMeasurement.Bus[0] = m_old; }
    }
}
