/*
 * Declares one event that hands subscribers a string.
 */
using System;
public interface IEventReporter
{
    event Action<string> EventOccured;
}
