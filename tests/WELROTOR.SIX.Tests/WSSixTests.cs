/*
 * Checks that the WSSix completed-event delegates accept handlers and pass through the fields of
 * AsyncCompletedEventArgs: user state, error and the cancelled flag.
 */
using System;
using System.ComponentModel;
using WELROTOR.SIX.WSSix;
using Xunit;

namespace WELROTOR.SIX.Tests
{
    public class WSSixTests
    {
        [Fact]
        public void CompletedEventHandlers_BindAndRaise()
        {
            AsyncCompletedEventArgs received = null;
            OpenTicketCompletedEventHandler openTicket = (sender, e) => received = e;
            OnlineUsersCompletedEventHandler onlineUsers = (sender, e) => received = e;
            RegisterOnlineCompletedEventHandler registerOnline = (sender, e) => received = e;

            // The arguments are error, cancelled flag and user state, in that order.
            openTicket(this, new OpenTicketCompletedEventArgs(null, false, "ticket"));
            Assert.Equal("ticket", received.UserState);
            onlineUsers(this, new OnlineUsersCompletedEventArgs(new TimeoutException(), false, null));
            Assert.IsType<TimeoutException>(received.Error);
            // This handler's delegate takes the plain AsyncCompletedEventArgs.
            registerOnline(this, new AsyncCompletedEventArgs(null, true, null));
            Assert.True(received.Cancelled);
        }
    }
}
