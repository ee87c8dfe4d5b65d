/*
 * Declares an analytics contract: an API key, session start and end, and events that can carry
 * string parameters and be timed.
 */
using System.Collections.Generic;

public interface IAnalytics
{
    string ApiKey { get; }
    void StartSession();
    void EndSession();
    void LogEvent(string eventName, bool isTimed);
    void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed);
    void EndTimedEvent(string eventName);
    void EndTimedEvent(string eventName, Dictionary<string, string> parameters);
}
