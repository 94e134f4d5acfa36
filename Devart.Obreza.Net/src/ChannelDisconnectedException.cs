/*
 * Exception for sending on a channel that is not open; its message includes the address when one
 * is given and is generic otherwise.
 */
using System;

namespace Devart.Obreza.Net
{
    public class ChannelDisconnectedException : SystemException
    {
        readonly string address;

        public ChannelDisconnectedException(string address = null)
            : base(string.IsNullOrEmpty(address) ? "Channel disconnected" : "Channel to " + address + " disconnected")
        {
            this.address = address;
        }

        public string Address { get { return address; } }
    }
}
