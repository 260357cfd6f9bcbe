// Stand-in for the TorroDor SOAP server, which can't be had here: plain sessions kept in memory,
// enough for a caller of WSNIXSR.TorroDorSoap to sign in, keep its session and send pre-occurrences.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using WELROTOR.SIX.WSNIXSR;

namespace TorroDor
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class TorroDorService : TorroDorSoap
    {
        public const double SessionMinutes = 20;

        private readonly Dictionary<Guid, DateTime> lastInteraction = new Dictionary<Guid, DateTime>();

        public Guid AuthenticateRequest(string login, string password)
        {
            if (String.IsNullOrEmpty(login) || String.IsNullOrEmpty(password))
                throw Refused("login and password are required");
            Guid sessionId = Guid.NewGuid();
            lock (lastInteraction)
                lastInteraction[sessionId] = DateTime.UtcNow;
            return sessionId;
        }

        public void SetLastInteraction(Guid sessionId)
        {
            lock (lastInteraction)
            {
                LastInteraction(sessionId);
                lastInteraction[sessionId] = DateTime.UtcNow;
            }
        }

        public double RemainingTimeSession(Guid sessionId)
        {
            lock (lastInteraction)
                return SessionMinutes - (DateTime.UtcNow - LastInteraction(sessionId)).TotalMinutes;
        }

        public PreOccurrenceItemOutbound GeneratePreOccurrence(PreOccurrenceInbound preOccurrenceInbound)
        {
            return new PreOccurrenceItemOutbound();
        }

        public PreOccurrenceItemOutbound GeneratePreOccurrenceItems(Guid sessionId, PreOccurrenceItemInbound preOccurrenceItemInBound)
        {
            lock (lastInteraction)
                LastInteraction(sessionId);
            return new PreOccurrenceItemOutbound();
        }

        // The last interaction of a live session; an unknown or expired one is refused.
        private DateTime LastInteraction(Guid sessionId)
        {
            DateTime last;
            if (!lastInteraction.TryGetValue(sessionId, out last) || (DateTime.UtcNow - last).TotalMinutes >= SessionMinutes)
            {
                lastInteraction.Remove(sessionId);
                throw Refused("unknown or expired session");
            }
            return last;
        }

        private static FaultException<AuthenticatedException> Refused(string reason)
        {
            return new FaultException<AuthenticatedException>(new AuthenticatedException(), reason);
        }
    }
}
