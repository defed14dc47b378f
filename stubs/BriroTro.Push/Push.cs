// Stand-in for BriroTro.Push, the channel that sends commands to the Solvenex program (a host that
// can't run here): it records each command sent, as "code value", in Sent.
using System;
using System.Collections.Generic;

namespace BriroTro.Push
{
    public class Push : IDisposable
    {
        public static readonly List<string> Sent = new List<string>();

        public void Init()
        {
        }

        public void SendCmd(string code, string value, bool activate)
        {
            Sent.Add(code + " " + value);
        }

        public void Close()
        {
        }

        public void Dispose()
        {
        }
    }
}
