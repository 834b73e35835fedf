/*
 * Writes a collection of events to a stream in a compact binary layout using BinaryWriter, which
 * also disposes the stream when done. The layout is the event count as int32, then for each event
 * its name, its CreatedAt ticks as int64 and its parameter count as int32, then for each parameter
 * its key, one type-tag byte and the value.
 */
using System.Collections.Generic;
using System.IO;

namespace Talvitec.Analytics.Client
{
    public static class AnalyticsEventsSerializer
    {
       /// <summary>
       /// These type tags are written before each value, and a reader maps them back to types, so
       /// their numbers must stay fixed.
       /// </summary>
       private const byte IntType = 0;
       private const byte BoolType = 1;
       private const byte DoubleType = 2;
       private const byte StringType = 3;
       private const byte DateTimeType = 4;
       
       
       public static void Serialize(Stream stream, IReadOnlyCollection<AnalyticsEvent> events)
        {
            using (var binaryWriter = new BinaryWriter(stream))
            {
                // For example, one event "start" with parameter "level" = 3 gives count 1,
                // "start", its ticks, 1, "level", tag 0, then int 3.
                binaryWriter.Write(events.Count);
                
                foreach (var eventItem in events)
                {
                    // BinaryWriter writes strings length-prefixed.
                    binaryWriter.Write(eventItem.Name);
                    // Only Ticks are stored, so the DateTimeKind is not kept.
                    binaryWriter.Write(eventItem.CreatedAt.Ticks);
                    binaryWriter.Write(eventItem.Parameters.Count);
                    foreach (var kvpItem in eventItem.Parameters)
                    {
                        binaryWriter.Write(kvpItem.Key);
                        switch (kvpItem.Value)
                        {
                            case int intValue:
                                binaryWriter.Write(IntType);
                                binaryWriter.Write(intValue);
                                break;
                            
                            case bool boolValue:
                                binaryWriter.Write(BoolType);
                                binaryWriter.Write(boolValue);
                                break;
                            
                            case double doubleValue:
                                binaryWriter.Write(DoubleType);
                                binaryWriter.Write(doubleValue);
                                break;
                            
                            case string stringValue:
                                binaryWriter.Write(StringType);
                                binaryWriter.Write(stringValue);
                                break;
                            
                            case System.DateTime dtValue:
                                binaryWriter.Write(DateTimeType);
                                binaryWriter.Write(dtValue.Ticks);
                                break;
                        }
                    }
                }

                binaryWriter.Flush();
            }
        }
    }
}
