// Does the control processor's part: loads the module, delivers each line of standard input to
// FM_SWT_MOD$ with CRLF appended, and prints what the outputs send.
using System;
using Crestron.Logos.SplusObjects;
using UserModule_EVLAVEX;

var module = new UserModuleClass_EVLAVEX("EVLAVEX", "1", CrestronStringEncoding.eEncodingASCII);
module.LogosSplusInitialize();
module.LogosSimplSharpInitialize();
module.FunctionMain(null);

foreach (StringOutput output in module.m_StringOutputList.Values)
    output.Changed += (signal, text) =>
        Console.WriteLine((signal == 0 ? "TO_MAIN$" : $"TO_COMPORT_MOD$[{signal}]") + ": "
            + text.Replace("\r", "\\r").Replace("\n", "\\n"));

string line;
while ((line = Console.ReadLine()) != null)
    module.m_StringInputList[0].Deliver(line + "\r\n");
