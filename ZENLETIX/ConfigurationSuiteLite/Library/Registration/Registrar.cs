/*
 * Keeps process-wide tables of processors keyed by Id and components keyed by their State.Id, so
 * either side can look up the other. GetMyComponents and GetMyProcessor match a component's
 * ProcessorId against a processor's Id at the moment of the call. All table access goes through
 * reglock. Every successful add restarts a 5000 ms timer, so once registrations stop arriving for
 * five seconds, each registered processor gets RegistrationFinished. Errors, including hitting a
 * limit, are written to ErrorLog and never reach the caller; lookups return null instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Crestron.SimplSharp;

namespace ZENLETIX {
    namespace ConfigurationSuiteLite {
        namespace Library {
            namespace Registration {
                #region Registrar
                /// <summary>
                /// Registers and resovles Processors and Components to allow easy retrieval of exchanged objects
                /// as described in: http://xunitpatterns.com/Humble%20Object.html
                /// </summary>
                public class Registrar
                {
                    /// <summary>
                    /// At most one processor may be registered; a second one produces the logged
                    /// limit exception instead of being added.
                    /// </summary>
                    private static int                           MAX_PROCESSORS = 1;
                    /// <summary>
                    /// Components are capped at 30; once 30 are stored, further registration
                    /// attempts are logged and dropped.
                    /// </summary>
                    private static int                           MAX_COMPONENTS = 30;
                    /// <summary>
                    /// Keyed by IProcessor.Id; registering another instance with an Id already
                    /// present keeps the first instance.
                    /// </summary>
                    private static Dictionary<UInt16, IProcessor> processors    = null;
                    /// <summary>
                    /// Keyed by State.Id, not SymbolID or ProcessorId, so two components sharing a
                    /// State.Id cannot both be stored.
                    /// </summary>
                    private static Dictionary<string, IComponent> components    = null;
                    /// <summary>
                    /// Guards both dictionaries; the timer is also replaced only while it is held,
                    /// because ResetDebounceTimer is called from inside Register.
                    /// </summary>
                    private static CCriticalSection              reglock        = null;
                    /// <summary>
                    /// Null until the first successful registration; after it fires it stays
                    /// non-null until the next reset disposes it.
                    /// </summary>
                    private static CTimer                        debounceTimer  = null;

                    /// <summary>
                    /// Runs before any static member is used, so both dictionaries and the lock
                    /// exist before the first call.
                    /// </summary>
                    static Registrar()
                    {
                        reglock    = new CCriticalSection();
                        components = new Dictionary<string, IComponent>();
                        processors = new Dictionary<UInt16, IProcessor>();
                    }

                    /// <summary>
                    /// Registers the processor in the database
                    /// <summary/>
                    /// <param name="processor"> A reference to the IProcesor instance </param>
                    public static void Register(IProcessor processor)
                    {
                        try
                        {
                            reglock.Enter();

                            // The limit is checked before the null and duplicate checks, so once
                            // full, even a null or already-registered processor produces the
                            // logged exception.
                            if (processors.Count < MAX_PROCESSORS)
                            {
                                if (processor != null)
                                {
                                    if (!processors.ContainsKey(processor.Id))
                                    {
                                        processors.Add(processor.Id, processor);
                                        // Only a real addition restarts the debounce; null or
                                        // duplicate calls leave the pending timer as it is.
                                        ResetDebounceTimer();
                                    }
                                }
                            }
                            else
                            {
                                // Thrown only to reach the catch below, which logs it; callers
                                // never see it.
                                throw new Exception("Maximum number of processors reached.");
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Exception("Registrar.Register.Processor", ex);
                        }
                        finally
                        {
                            reglock.Leave();
                        }
                    }

                    /// <summary>
                    /// Registers a Component in the database
                    /// <summary/>
                    /// <param name="component"> A reference to the Component instance </param>
                    public static void Register(IComponent component)
                    {
                        try
                        {
                            reglock.Enter();

                            // As with processors, a full table rejects every call, including null
                            // or duplicate components.
                            if (components.Count < MAX_COMPONENTS)
                            {
                                if (component != null)
                                {
                                    // A component whose State is null throws
                                    // NullReferenceException here, which is logged; a null or
                                    // empty Id is skipped silently.
                                    if (!string.IsNullOrEmpty(component.State.Id))
                                    {
                                        if (!components.ContainsKey(component.State.Id))
                                        {
                                            components.Add(component.State.Id, component);
                                            // Example: adds at 0 s, 2 s and 4 s give a single
                                            // expiry at about 9 s, five seconds after the last
                                            // add.
                                            ResetDebounceTimer();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                throw new Exception("Maximum number of components reached.");
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Exception("Registrar.Register.Component", ex);
                        }
                        finally
                        {
                            reglock.Leave();
                        }
                    }


                    /// <summary>
                    /// Unregister the Processor from the database
                    /// <summary/>
                    /// <param name="processor"> An IProcessor instance </param>
                    public static void Unregister(IProcessor processor)
                    {
                        try
                        {
                            reglock.Enter();

                            /* Remove the processor from the database */
                            if (processor != null)
                            {
                                // An unknown Id is ignored; removal does not restart the debounce
                                // timer, so it never leads to RegistrationFinished.
                                if (processors.ContainsKey(processor.Id))
                                    processors.Remove(processor.Id);
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Exception("Registrar.Unregister", ex);
                        }
                        finally
                        {
                            reglock.Leave();
                        }
                    }


                    /// <summary>
                    /// Unregister a Component from the database
                    /// <summary/>
                    /// <param name="component"> An IComponent instance </param>
                    public static void Unregister(IComponent component)
                    {
                        try
                        {
                            reglock.Enter();

                            /* Remove the component from the database */
                            if (component != null)
                            {
                                if (!string.IsNullOrEmpty(component.State.Id))
                                {
                                    // As with registration, a null State throws and is logged, and
                                    // a null or empty Id is ignored.
                                    if (components.ContainsKey(component.State.Id))
                                        components.Remove(component.State.Id);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Exception("Registrar.Unregister", ex);
                        }
                        finally
                        {
                            reglock.Leave();
                        }
                    }

                    /// <summary>
                    /// Gets the components regsited to the given Processor Id
                    /// </summary>
                    /// <returns>A List of all the components registed to the given processor id</returns>
                    public static List<IComponent> GetMyComponents(IProcessor processor)
                    {
                        /* Find all components with an identical Processor ID */

                        try
                        {
                            reglock.Enter();

                            // Matching happens at call time, so a component registered before its
                            // processor is still found later.
                            if ((processor != null) && (components != null))
                            {
                                // Gives an empty list, not null, when nothing matches; null means
                                // a null processor or a logged exception.
                                return (from c in components.Values
                                        where c.ProcessorId == processor.Id
                                        select c).ToList<IComponent>();
                            }
                            return null;
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Exception("Registrar.GetMyComponents", ex);
                            return null;
                        }
                        finally
                        {
                            reglock.Leave();
                        }
                    }

                    /// <summary>
                    /// Gets the processor regsited to the given Component
                    /// </summary>
                    /// <returns> The IProcessor object </returns>
                    public static IProcessor GetMyProcessor(IComponent component)
                    {
                        /* Find the Processor with the same idientifier as the ProcessorId field */

                        try
                        {
                            reglock.Enter();

                            if ((component != null) && (processors != null))
                            {
                                // Because processors is keyed by Id, at most one entry can match;
                                // FirstOrDefault gives null when none does.
                                return (from p in processors.Values
                                        where p.Id == component.ProcessorId
                                        select p).FirstOrDefault<IProcessor>();
                            }
                            return null;
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Exception("Registrar.GetMyProcessor", ex);
                            return null;
                        }
                        finally
                        {
                            reglock.Leave();
                        }
                    }

                    /// <summary>
                    /// The CTimer is created with only a due time of 5000 ms, so it runs the
                    /// callback once.
                    /// </summary>
                    private static void StartDebounceTimer()
                    {
                        if (debounceTimer == null)
                        {
                            debounceTimer = new CTimer(OnDebounceTimerElasped, 5000);
                        }
                    }

                    private static void StopDebounceTimer()
                    {
                        if (debounceTimer != null)
                        {
                            // Stopping and disposing before nulling lets StartDebounceTimer build
                            // a fresh timer, so the five-second countdown starts again from now.
                            debounceTimer.Stop();
                            debounceTimer.Dispose();
                            debounceTimer = null;
                        }
                    }

                    /// <summary>
                    /// Called only from the Register overloads while reglock is held, so two
                    /// threads cannot create timers at once.
                    /// </summary>
                    private static void ResetDebounceTimer()
                    {
                        StopDebounceTimer();
                        StartDebounceTimer();
                    }

                    /// <summary>
                    /// Runs on the timer's thread; it copies the processors under reglock and
                    /// calls them outside it, so registrations may go on meanwhile.
                    /// </summary>
                    private static void OnDebounceTimerElasped(object sender)
                    {
                        if(processors != null)
                        {
                            reglock.Enter();
                            List<KeyValuePair<UInt16, IProcessor>> finished = processors.ToList();
                            reglock.Leave();

                            foreach(KeyValuePair<UInt16, IProcessor> kvp in finished)
                            {
                                // Each processor is notified once per expiry; with MAX_PROCESSORS
                                // at 1 this is at most one call. A processor unregistered after
                                // the snapshot is still notified.
                                kvp.Value.RegistrationFinished();
                            }
                        }
                    }
                }
                #endregion
            }
        }
    }
}
