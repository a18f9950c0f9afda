/*
 * Checks the module's routing through the stubbed runtime: each test gets a fresh module, started
 * as the processor starts it, and every output's sends are recorded in order. Deliver returns only
 * once the module waits for another CRLF, so the list is complete when assertions read it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Crestron.Logos.SplusObjects;
using UserModule_EVLAVEX;
using Xunit;

public class EvlaVexTests
{
    readonly UserModuleClass_EVLAVEX module = new UserModuleClass_EVLAVEX("EVLAVEX", "1", CrestronStringEncoding.eEncodingASCII);
    readonly List<(uint, string)> sent = new List<(uint, string)>();

    // Starts the module as the processor does and records what every output sends.
    public EvlaVexTests()
    {
        module.LogosSplusInitialize();
        module.LogosSimplSharpInitialize();
        module.FunctionMain(null);
        foreach (StringOutput output in module.m_StringOutputList.Values)
            output.Changed += (signal, text) => sent.Add((signal, text));
    }

    /// <summary>
    /// Every delivery goes to input 0, the module's only string input.
    /// </summary>
    void Deliver(string text) { module.m_StringInputList[0].Deliver(text); }

    [Fact]
    public void LoadRegistersTheInputAndAllOutputs()
    {
        Assert.Equal(new uint[] { 0 }, module.m_StringInputList.Keys);
        for (uint signal = 0; signal <= 32; signal++)
            Assert.True(module.m_StringOutputList.ContainsKey(signal));
        Deliver("STATUS OK\r\n");
        // One line yields exactly one send, so no second output repeats it.
        Assert.Single(sent);
    }

    [Fact]
    public void UntaggedLineGoesWholeToMain()
    {
        Deliver("STATUS OK\r\n");
        Assert.Equal(new[] { (0u, "STATUS OK\r\n") }, sent);
    }

    [Fact]
    public void TaggedLinesGoWholeToTheirPortInAnyCase()
    {
        Deliver("rs232zone3[PWR ON]\r\n");
        Deliver("#*Port5[VOL 10]\r\n");
        Assert.Equal(new[] { (3u, "rs232zone3[PWR ON]\r\n"), (5u, "#*Port5[VOL 10]\r\n") }, sent);
    }

    [Fact]
    public void PortOutOfRangeIsReportedAndRoutingGoesOn()
    {
        // The stub's catch handler writes the instance name and message to Console.Error, so the
        // error is captured here; finally restores it for other tests.
        TextWriter stderr = Console.Error;
        var errors = new StringWriter();
        Console.SetError(errors);
        try
        {
            Deliver("RS232Zone40[y]\r\n");
            Deliver("AFTER\r\n");
        }
        finally { Console.SetError(stderr); }
        Assert.Contains("EVLAVEX", errors.ToString());
        // The port 40 line sends nothing, yet the next line still reaches output 0.
        Assert.Equal(new[] { (0u, "AFTER\r\n") }, sent);
    }

    [Fact]
    public void LinesAreGatheredAtTheirCrlf()
    {
        Deliver("STA");
        // Without CRLF the partial text stays buffered and nothing is sent.
        Assert.Empty(sent);
        Deliver("TUS OK\r\nRS232Zone1[A]\r\n");
        Assert.Equal(new[] { (0u, "STATUS OK\r\n"), (1u, "RS232Zone1[A]\r\n") }, sent);
    }

    [Fact]
    public void EventAndMutexHelpersSignalWaitAndLock()
    {
        var signal = new UserModuleClass_EVLAVEX.__CEvent__();
        Assert.Equal(1, signal.Set());
        Assert.Equal(1, signal.Wait(1000));
        signal.Set();
        signal.Reset();
        // Reset clears the pending Set, so the 10 ms wait times out and yields 0.
        Assert.Equal(0, signal.Wait(10));
        signal.Close();

        var mutex = new UserModuleClass_EVLAVEX.__CMutex__();
        Assert.Equal(1, mutex.WaitForMutex());
        mutex.ReleaseMutex();
        // A second release throws because the thread no longer owns the mutex.
        Assert.Throws<ApplicationException>(() => mutex.ReleaseMutex());
        mutex.Close();
    }
}
