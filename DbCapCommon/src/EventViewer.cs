/*
 * Writes one entry to the Windows event log, first registering the source under the Application
 * log if missing; any exception, such as lacking rights to create a source, is swallowed.
 */
using System;
using System.Diagnostics;

namespace DbCapCommon
{
    public class EventViewer
    {
        public static void WriteWindowsEvent(string evt, string ssource, int id, int type )
        {
            try
            {
                if (EventLog.SourceExists(ssource) == false)
                    EventLog.CreateEventSource(ssource, "Application");
                EventLog.WriteEntry(ssource, evt, (EventLogEntryType)type, id);
            }
            catch (Exception )
            {
                
            }
        }
    }
}
