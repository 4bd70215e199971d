/*
 * Connects managed handlers to the event source interface of a COM object that is passed to the
 * constructor as a connection-point container. Each event's add accessor runs Init the first time
 * it is needed, creates a new DMSNMessengerEvents_SinkHelper and passes it to Advise. It then
 * stores the returned cookie and the handler on that helper and adds the helper to a list that all
 * events share. The matching remove accessor finds the first helper whose field for the same event
 * equals the handler, takes it out of the list and calls Unadvise with its cookie. When the last
 * helper goes, the connection point is released and both fields are set to null, so the next add
 * of any event runs Init again. Every accessor locks on the provider instance, so subscription
 * changes run one at a time.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Ixdario.ExternalApi.Wlm
{
    // Acesso de interface de origem de evento.
    sealed internal partial class DMSNMessengerEvents_EventProvider
        : DMSNMessengerEvents_Event, IDisposable
    {
        // Variável para armazenar o contêiner do Ponto de Conexão,
        // que será usado para pontos de conexões
        // com interfaces [source].
        private IConnectionPointContainer
            m_ConnectionPointContainer;

        // Lista de objetos de assinatura de evento gerenciados.
        private ArrayList m_aEventSinkHelpers;

        // Interface de Ponto de Conexão dos objetos de origem.
        private IConnectionPoint m_ConnectionPoint;

        // Inicializa o provedor do evento.
        private void Init()
        {
            // Init runs only while m_ConnectionPoint is null, which happens on the first add and
            // again after the remove that emptied the list. It finds the connection point for the
            // source interface and creates an empty helper list, so both fields become non-null
            // together.
            IConnectionPoint tmpConnectionPoint = null;

            // Interface identifier of the event source interface whose connection point is
            // requested. The Guid(byte[]) constructor needs exactly sixteen bytes and throws
            // ArgumentException for any other length.
            Guid tmpIID = new Guid(new byte[] {
                0x5B, 0x75, 0x24, 0x38, 0xAB, 0xF0, 0x9A, 0x40, 0xA3,
                0x0D, 0x14, 0xB8, 0x10, 0x7D, 0xE0, 0xEA });

            // The ComTypes signature of FindConnectionPoint returns void, so a failing HRESULT
            // from the container surfaces as an exception. In that case neither field is assigned,
            // the add that called Init fails with nothing stored, and a later add tries the lookup
            // again.
            m_ConnectionPointContainer.FindConnectionPoint(
                ref tmpIID,
                out tmpConnectionPoint);

            // This is assigned only after the lookup succeeds. From here on, a non-null
            // m_ConnectionPoint is the sign every add accessor checks to skip Init.
            m_ConnectionPoint = tmpConnectionPoint;

            // A new list is created each time Init runs, because the remove that releases the
            // connection point also sets the list to null.
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each subscription to OnGroupAdded opens its own connection with the client. Two handlers
        /// added here mean two sink helpers, two Advise calls and two cookies, even when the two
        /// handlers are equal.
        /// </summary>
        public event DMSNMessengerEvents_OnGroupAddedEventHandler OnGroupAdded
        {
            add
            {
                // Locking on the provider instance keeps Init, Advise and the list update of one
                // add from interleaving with any other add or remove on this provider. This covers
                // every event, since all of them share the same connection point and list.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // Advise hands the new helper to the client as an event sink and returns the
                    // cookie that identifies this connection. If Advise throws, the helper is
                    // never stored and the list stays as it was.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    // The cookie is kept on the helper because Unadvise in the remove accessor
                    // needs exactly this value to end the same connection.
                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Only the OnGroupAdded field of this helper is set and its other delegate
                    // fields stay null. That is how the remove accessors of the other events skip
                    // it.
                    tmpSinkHelper.m_OnGroupAddedDelegate = value;

                    // The list is shared by all events, so it can mix helpers for OnGroupAdded
                    // with helpers for any other event in the order they were added.
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                // Removal runs under the same lock as add, so the list scan and the release of the
                // connection point cannot overlap with another subscriber's Advise.
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // The count is read once, before the loop. It stays correct because the
                        // loop breaks right after the single RemoveAt it performs.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        // With an empty list nothing is scanned, so removing a handler that was
                        // never added simply does nothing.
                        if (i < tmpCount)
                        {
                            do
                            {
                                // The untyped ArrayList holds only DMSNMessengerEvents_SinkHelper
                                // instances, since the add accessors are the only code that
                                // inserts into it, so this cast always succeeds.
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Delegate Equals compares target and method, so a handler created
                                // again from the same instance method still matches. Helpers whose
                                // OnGroupAdded field is null belong to other events and are
                                // skipped.
                                if ((tmpSinkHelper.m_OnGroupAddedDelegate != null) &&
                                    (tmpSinkHelper.m_OnGroupAddedDelegate.Equals(value)))
                                {
                                    // The helper leaves the list before Unadvise is called. If
                                    // Unadvise throws, the helper is already gone from the list.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    // Unadvise with the stored cookie ends only this helper's
                                    // connection; every other subscription keeps its own.
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // tmpCount was read before RemoveAt, so a value of 1 means
                                        // the list is now empty. With three helpers and a match at
                                        // index 1, tmpCount is 3 and the point is kept. With one
                                        // helper matched at index 0, tmpCount is 1 and the point
                                        // is released.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        // With the point set to null, the next add for any event
                                        // runs Init again and gets a fresh connection point from
                                        // the container.
                                        m_ConnectionPoint = null;
                                        // The list is dropped together with the point, so Init,
                                        // which creates a new list, remains the only place where a
                                        // list is made.
                                        m_aEventSinkHelpers = null;
                                    }
                                    // Only the first matching helper is removed. If the same
                                    // handler was added twice, a second remove is needed to end
                                    // the second connection.
                                    break;
                                }

                                // Moves on when this helper holds another event's delegate or a
                                // different OnGroupAdded handler.
                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnGroupRemoved uses the same add and remove steps as the other events: each add creates
        /// one helper and one client connection, and each remove withdraws one matching helper.
        /// </summary>
        public event DMSNMessengerEvents_OnGroupRemovedEventHandler OnGroupRemoved
        {
            add
            {
                // If this is the first subscription of any event, or every earlier one has been
                // removed, m_ConnectionPoint is null and Init runs before Advise.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    // Filled by Advise. The value has meaning only to the connection point that
                    // issued it, so it must go back to that same point on Unadvise.
                    int tmpCookie;

                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // A null handler is still advised and stored. Because of the null check in the
                    // remove accessor, such a helper is never matched there.
                    tmpSinkHelper.m_OnGroupRemovedDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        // Guards the do-while. With zero helpers the body would read index 0 of an
                        // empty list, so the loop is skipped entirely.
                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Example: the list holds an OnGroupAdded helper and then an
                                // OnGroupRemoved helper with handler h. Removing h checks index 0,
                                // whose OnGroupRemoved field is null, and then matches index 1.
                                if ((tmpSinkHelper.m_OnGroupRemovedDelegate != null) &&
                                    (tmpSinkHelper.m_OnGroupRemovedDelegate.Equals(value)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Reached only when the matched helper was the only entry.
                                        // ReleaseComObject drops this runtime wrapper's reference
                                        // to the COM connection point.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    // The loop must end at once because the list has just shrunk.
                                    // Going on with the old tmpCount could index past its end.
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handlers for OnGroupNameChanged are stored on separate helpers. A helper set here
        /// carries no delegate for any other event.
        /// </summary>
        public event DMSNMessengerEvents_OnGroupNameChangedEventHandler OnGroupNameChanged
        {
            add
            {
                // lock(this) uses the provider itself as the monitor, so the add and remove
                // accessors of all events in this class exclude one another.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // The same m_ConnectionPoint serves every event, so this Advise adds one more
                    // sink to the one connection point rather than finding a new one.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    // The cookie is set before the helper is added to the list. Every listed
                    // helper therefore already carries the cookie that remove will pass to
                    // Unadvise.
                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    tmpSinkHelper.m_OnGroupNameChangedDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Example: with helpers h1, h2 and h3, tmpCount is 3 and the loop visits
                        // indexes 0, 1 and 2 at most, stopping at the first match.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Both conditions are needed. Calling Equals on a null field would
                                // throw NullReferenceException, so helpers of other events are
                                // filtered out first.
                                if ((tmpSinkHelper.m_OnGroupNameChangedDelegate != null) &&
                                    (tmpSinkHelper.m_OnGroupNameChangedDelegate.Equals(value)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    // After Unadvise the cookie is never used again, because the
                                    // helper has already left the list.
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Release happens only here, in the remove that empties
                                        // the list; add accessors never release the point.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribing to OnContactAddedToGroup advises the client with a new helper whose
        /// OnContactAddedToGroup field holds the handler.
        /// </summary>
        public event DMSNMessengerEvents_OnContactAddedToGroupEventHandler OnContactAddedToGroup
        {
            add
            {
                // Init, Advise and the list update share one locked block, so a concurrent remove
                // cannot release the point between Init and Advise.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // If the client refuses the sink, Advise throws and no helper is recorded. An
                    // Init that ran just before has still left the point and an empty list in
                    // place.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    tmpSinkHelper.m_OnContactAddedToGroupDelegate = value;

                    // After this add, the shared list is one entry longer, and each entry pairs
                    // one cookie with one handler.
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Reaching this line means the list exists. The null test above covers the
                        // state before any add and after the last remove.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Matching uses only the OnContactAddedToGroup field. A helper
                                // holding the same handler for OnGroupAdded is not touched here,
                                // because its OnContactAddedToGroup field is null.
                                if ((tmpSinkHelper.m_OnContactAddedToGroupDelegate != null) &&
                                    (tmpSinkHelper.m_OnContactAddedToGroupDelegate.Equals(value)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Example: a lone OnContactAddedToGroup helper is removed.
                                        // tmpCount was 1, so the point is released and both fields
                                        // become null.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each add of OnContactRemovedFromGroup costs one Advise on the client, and each
        /// successful remove costs exactly one Unadvise.
        /// </summary>
        public event DMSNMessengerEvents_OnContactRemovedFromGroupEventHandler OnContactRemovedFromGroup
        {
            add
            {
                // The monitor is the provider object itself, so all twenty-five events wait on the
                // same lock.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    // Receives the connection cookie from Advise, and it is copied to the helper
                    // right after while still under the lock.
                    int tmpCookie;

                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Binds the handler to this helper only; the helper instance is not shared
                    // with any other subscription.
                    tmpSinkHelper.m_OnContactRemovedFromGroupDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // tmpCount counts the helpers of every event, not just
                        // OnContactRemovedFromGroup, so the loop may pass many unrelated entries.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Delegate equality also compares invocation lists. A combined
                                // delegate matches only an equal combination, not one of its
                                // parts.
                                if ((tmpSinkHelper.m_OnContactRemovedFromGroupDelegate != null) &&
                                    (tmpSinkHelper.m_OnContactRemovedFromGroupDelegate.Equals(value)))
                                {
                                    // Example: with helpers x and y, where y holds the handler,
                                    // RemoveAt(1) leaves only x. Unadvise then ends y's
                                    // connection, and tmpCount 2 keeps the point alive for x.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscriptions to OnIMWindowCreated are recorded one helper per handler in the shared
        /// list.
        /// </summary>
        public event DMSNMessengerEvents_OnIMWindowCreatedEventHandler OnIMWindowCreated
        {
            add
            {
                // Holding the lock across Advise means a slow Advise delays every other add or
                // remove on this provider until it returns.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // The helper is passed to the client as the sink object, and the out parameter
                    // receives the cookie for this connection.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Setting this field marks the helper as belonging to OnIMWindowCreated;
                    // remove accessors test this field alone.
                    tmpSinkHelper.m_OnIMWindowCreatedDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Read once while the lock is held, so no other accessor can change the
                        // list during this scan.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                // Reads the entry at index i. Earlier entries were already checked
                                // and did not match this handler.
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Example: the same handler added to OnIMWindowCreated twice
                                // creates two helpers. The first remove matches the earlier one
                                // and leaves the later one advised.
                                if ((tmpSinkHelper.m_OnIMWindowCreatedDelegate != null) &&
                                    (tmpSinkHelper.m_OnIMWindowCreatedDelegate.Equals(value)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Runs only when the list had one helper before RemoveAt.
                                        // With two or more, the point stays so the remaining
                                        // helpers keep their connections.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnIMWindowDestroyed keeps its handlers in the shared helper list, one helper and one
        /// cookie per add.
        /// </summary>
        public event DMSNMessengerEvents_OnIMWindowDestroyedEventHandler OnIMWindowDestroyed
        {
            add
            {
                // The null check on m_ConnectionPoint below is read under the lock, so two
                // concurrent first adds cannot both run Init.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // Each add calls Advise again even when a connection already exists for this
                    // event, so the client sees one sink per handler.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // The handler is stored after Advise succeeds, so a failed Advise leaves no
                    // half-built helper in the list.
                    tmpSinkHelper.m_OnIMWindowDestroyedDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // If the list was released by an earlier remove, this code is never
                        // reached, because the null test above skips the scan.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // A helper matches only when its OnIMWindowDestroyed field equals
                                // the handler being removed; the fields for other events are not
                                // consulted.
                                if ((tmpSinkHelper.m_OnIMWindowDestroyedDelegate != null) &&
                                    (tmpSinkHelper.m_OnIMWindowDestroyedDelegate.Equals(value)))
                                {
                                    // RemoveAt shifts later entries down by one. This is harmless,
                                    // because the loop leaves right after.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Example: the only subscription in the provider is this
                                        // one. Removing it gives tmpCount 1, so ReleaseComObject
                                        // runs and the fields reset for the next Init.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each handler given to OnIMWindowContactAdded gets a dedicated helper, so the client can
        /// deliver to it and the provider can withdraw it alone.
        /// </summary>
        public event DMSNMessengerEvents_OnIMWindowContactAddedEventHandler OnIMWindowContactAdded
        {
            add
            {
                // The whole add is one critical section on the provider object.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // The returned cookie differs per connection, which is what lets Unadvise
                    // remove this helper without touching the others.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Only this field is filled; the helper's delegates for other events remain
                    // null.
                    tmpSinkHelper.m_OnIMWindowContactAddedDelegate = value;

                    // The helper is listed last, once it carries both its cookie and its handler.
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Snapshot of the entry count for the bounded scan below.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Example: three helpers for OnSignin, OnIMWindowContactAdded and
                                // OnSignout, with the handler on the second. Index 0 is skipped by
                                // the null check and index 1 matches.
                                if ((tmpSinkHelper.m_OnIMWindowContactAddedDelegate != null) &&
                                    (tmpSinkHelper.m_OnIMWindowContactAddedDelegate.Equals(value)))
                                {
                                    // The match is taken out of the list first, then its
                                    // connection is ended with the saved cookie.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Releasing the point here is tied to the list becoming
                                        // empty, whichever event the last helper belonged to.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnIMWindowContactRemoved uses the shared connection point and list like every other
        /// event.
        /// </summary>
        public event DMSNMessengerEvents_OnIMWindowContactRemovedEventHandler OnIMWindowContactRemoved
        {
            add
            {
                // Lock ownership covers Init too, so the first add of this event cannot race
                // another event's first add.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // The point used here may be the one found by an earlier add of any event;
                    // Init runs only when none is held.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Storing the handler on its own helper lets the remove accessor find it later
                    // by delegate equality.
                    tmpSinkHelper.m_OnIMWindowContactRemovedDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // The loop bound counts helpers from all events.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            // The do-while body runs at least once, which is safe because the
                            // check just above proved the list has at least one entry.
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Only helpers whose OnIMWindowContactRemoved field is non-null
                                // and equal to the handler qualify. A handler never added here
                                // finds no match, and the remove leaves everything unchanged.
                                if ((tmpSinkHelper.m_OnIMWindowContactRemovedDelegate != null) &&
                                    (tmpSinkHelper.m_OnIMWindowContactRemovedDelegate.Equals(value)))
                                {
                                    // Example: helpers a, b and c with a match at index 2.
                                    // RemoveAt(2) leaves a and b, Unadvise ends c's connection,
                                    // and tmpCount 3 keeps the point.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                // Advances to the next entry. When i reaches tmpCount with no
                                // match, the loop ends and nothing changes.
                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnAppShutdown subscriptions are advised and withdrawn exactly like the other events;
        /// nothing here treats this event differently.
        /// </summary>
        public event DMSNMessengerEvents_OnAppShutdownEventHandler OnAppShutdown
        {
            add
            {
                // All state changes for this event happen under the provider-wide lock.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // A new sink is advised on each add, so adding the same handler twice yields
                    // two separate connections for OnAppShutdown.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    // The cookie lives on the helper rather than in a separate map, so the list
                    // entry alone holds everything that remove needs.
                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    tmpSinkHelper.m_OnAppShutdownDelegate = value;

                    // Entries keep insertion order, and remove scans from index 0, so the earliest
                    // equal handler is withdrawn first.
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Taken under the lock, so the count cannot change before the loop ends.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Example: helpers for OnAppShutdown with handlers p and q.
                                // Removing q skips index 0, because p does not equal q, and
                                // matches index 1.
                                if ((tmpSinkHelper.m_OnAppShutdownDelegate != null) &&
                                    (tmpSinkHelper.m_OnAppShutdownDelegate.Equals(value)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    // Ends the withdrawn helper's connection with the cookie
                                    // Advise gave it.
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Once the final helper is gone, the wrapper's reference
                                        // to the point is released, and the container stays held
                                        // for a later Init.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adding a handler to OnSignin registers a new sink with the client through the shared
        /// connection point.
        /// </summary>
        public event DMSNMessengerEvents_OnSigninEventHandler OnSignin
        {
            add
            {
                // The lock also orders this add against removes of OnSignout and every other
                // event, since they touch the same fields.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // If this is the first add after a full release, the point used here is the
                    // fresh one Init just obtained.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // The helper carries the OnSignin handler and nothing else.
                    tmpSinkHelper.m_OnSigninDelegate = value;

                    // Adds to the list that every remove accessor scans.
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // The scan bound includes helpers of every event.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // A helper added for OnSignin with a null handler is skipped here,
                                // because its field is null.
                                if ((tmpSinkHelper.m_OnSigninDelegate != null) &&
                                    (tmpSinkHelper.m_OnSigninDelegate.Equals(value)))
                                {
                                    // Example: one OnSignin helper and one OnSignout helper.
                                    // Removing the OnSignin handler gives tmpCount 2, so after
                                    // RemoveAt one helper remains and the point is kept.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    // Stops after the first match, whether or not the point was
                                    // released.
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnSignout follows the shared add and remove pattern: one helper per handler and one
        /// cookie per helper.
        /// </summary>
        public event DMSNMessengerEvents_OnSignoutEventHandler OnSignout
        {
            add
            {
                // Serialises this add with every other accessor on the provider.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // The sink passed here is the newly created helper, never one already in the
                    // list.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Marks the helper as an OnSignout subscription for later matching.
                    tmpSinkHelper.m_OnSignoutDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Read under the lock, so concurrent adds cannot grow the list during the
                        // scan.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Delegate equality rather than reference identity is used, so a
                                // separately created delegate for the same method and target
                                // removes the subscription.
                                if ((tmpSinkHelper.m_OnSignoutDelegate != null) &&
                                    (tmpSinkHelper.m_OnSignoutDelegate.Equals(value)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    // The Unadvise call uses the cookie stored on this helper,
                                    // never one from another entry.
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Example: the last remaining helper is an OnSignout
                                        // helper. tmpCount 1 releases the point, and a later
                                        // OnSignin add would run Init again.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handlers for OnContactListAdd are advised one by one on the shared connection point.
        /// </summary>
        public event DMSNMessengerEvents_OnContactListAddEventHandler OnContactListAdd
        {
            add
            {
                // One lock guards the connection point, the list and Init for all events.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // Advise can throw for a point that the client no longer honours; in that case
                    // the list is unchanged.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // The helper's OnContactListAdd field is what the remove accessor compares
                    // against.
                    tmpSinkHelper.m_OnContactListAddDelegate = value;

                    // The helper stays listed until a matching remove takes it out.
                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // The count covers every listed helper across events.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Example: removing handler r when the list holds one
                                // OnContactListAdd helper with handler s gives no match, so
                                // nothing is removed and the point stays.
                                if ((tmpSinkHelper.m_OnContactListAddDelegate != null) &&
                                    (tmpSinkHelper.m_OnContactListAddDelegate.Equals(value)))
                                {
                                    // Removal from the list comes first, then the client
                                    // connection is ended.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // The point is released together with the last
                                        // subscription, whatever event that subscription was for.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnContactListRemove subscriptions share the provider's single connection point and
        /// helper list.
        /// </summary>
        public event DMSNMessengerEvents_OnContactListRemoveEventHandler OnContactListRemove
        {
            add
            {
                // Lock entry serialises this add with all other accessors.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // Each add asks the client for a new connection, and the cookie comes back
                    // through the out parameter.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Only the OnContactListRemove delegate is set on this helper.
                    tmpSinkHelper.m_OnContactListRemoveDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // tmpCount is fixed for this scan and counts all helpers.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Helpers without an OnContactListRemove handler fail the null
                                // check and are passed over.
                                if ((tmpSinkHelper.m_OnContactListRemoveDelegate != null) &&
                                    (tmpSinkHelper.m_OnContactListRemoveDelegate.Equals(value)))
                                {
                                    // Example: with a single OnContactListRemove helper, the list
                                    // becomes empty, Unadvise ends the connection, and tmpCount 1
                                    // leads to release.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    // The first match ends the scan, so later equal handlers stay
                                    // advised.
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each OnMyFriendlyNameChange handler is advised on its own helper and tracked in the
        /// shared list.
        /// </summary>
        public event DMSNMessengerEvents_OnMyFriendlyNameChangeEventHandler OnMyFriendlyNameChange
        {
            add
            {
                // The lock spans the lazy Init, so the point is looked up at most once while it is
                // held.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // The cookie returned here is what the remove accessor later hands to
                    // Unadvise.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Sets this helper's OnMyFriendlyNameChange handler; the other handler fields
                    // on it stay null.
                    tmpSinkHelper.m_OnMyFriendlyNameChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Counted once; the loop's single removal is followed by break.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // A handler added to OnMyStatusChange but removed here does not
                                // match, because this test reads only the OnMyFriendlyNameChange
                                // field.
                                if ((tmpSinkHelper.m_OnMyFriendlyNameChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnMyFriendlyNameChangeDelegate.Equals(value)))
                                {
                                    // Example: helpers m1, m2, m3 and m4 with a match at index 0.
                                    // RemoveAt(0) shifts the other three down, and tmpCount 4
                                    // keeps the point.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // The wrapper reference is released only after Unadvise,
                                        // so the connection is ended while the point is still
                                        // usable.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnMyStatusChange handlers are tracked one per helper, each with its own cookie from
        /// Advise.
        /// </summary>
        public event DMSNMessengerEvents_OnMyStatusChangeEventHandler OnMyStatusChange
        {
            add
            {
                // Serialises this add against removes that might release the connection point.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // The point must be non-null here, which the Init check just above ensures.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Records the OnMyStatusChange handler on the new helper.
                    tmpSinkHelper.m_OnMyStatusChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Bounded scan over the current helper count.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Example: handler h was added to OnMyStatusChange once and to
                                // OnMyPhoneChange once. Removing h here touches only the
                                // OnMyStatusChange helper.
                                if ((tmpSinkHelper.m_OnMyStatusChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnMyStatusChangeDelegate.Equals(value)))
                                {
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    // The OnMyPhoneChange subscription in that example keeps its
                                    // own cookie and connection.
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Runs only if this OnMyStatusChange helper was the last
                                        // one of any kind.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnMyPhoneChange subscriptions go through the same lazily created connection point.
        /// </summary>
        public event DMSNMessengerEvents_OnMyPhoneChangeEventHandler OnMyPhoneChange
        {
            add
            {
                // Provider-wide lock, the same monitor used by every other event.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // A separate client connection is made for this handler.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // The helper now carries the OnMyPhoneChange handler for matching in remove.
                    tmpSinkHelper.m_OnMyPhoneChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // tmpCount counts the helpers of all events.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Only a non-null OnMyPhoneChange field equal to the handler
                                // matches.
                                if ((tmpSinkHelper.m_OnMyPhoneChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnMyPhoneChangeDelegate.Equals(value)))
                                {
                                    // Example: two OnMyPhoneChange helpers with the same handler.
                                    // The first remove takes index 0 and leaves the other, and a
                                    // second remove takes that one and releases the point.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    // Exits after the single removal.
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnMyPropertyChange handlers each get a dedicated sink helper.
        /// </summary>
        public event DMSNMessengerEvents_OnMyPropertyChangeEventHandler OnMyPropertyChange
        {
            add
            {
                // The same lock guards every accessor of the provider.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // Advise returns the cookie for this new sink, one per add.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Stores the OnMyPropertyChange handler that the remove accessor compares with
                    // Equals.
                    tmpSinkHelper.m_OnMyPropertyChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // The scan bound is taken from the shared list.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // A remove for a handler already withdrawn finds no entry and
                                // returns without calling Unadvise.
                                if ((tmpSinkHelper.m_OnMyPropertyChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnMyPropertyChangeDelegate.Equals(value)))
                                {
                                    // Example: with helpers u and v and v matching, the list
                                    // shrinks to u and v's cookie goes to Unadvise.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Release only when the removed helper was the last one.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each add to OnContactFriendlyNameChange records a helper that pairs the handler with its
        /// cookie.
        /// </summary>
        public event DMSNMessengerEvents_OnContactFriendlyNameChangeEventHandler OnContactFriendlyNameChange
        {
            add
            {
                // The lock keeps the Init check and the use of m_ConnectionPoint consistent with
                // removes running on other threads.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // A sink is advised per handler; the client holds one connection for each.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Fills the OnContactFriendlyNameChange slot on this helper only.
                    tmpSinkHelper.m_OnContactFriendlyNameChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Count taken once for the bounded scan.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Example: handler k added to OnContactFriendlyNameChange and to
                                // OnContactStatusChange. Removing k here matches only the helper
                                // whose OnContactFriendlyNameChange field is k.
                                if ((tmpSinkHelper.m_OnContactFriendlyNameChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnContactFriendlyNameChangeDelegate.Equals(value)))
                                {
                                    // RemoveAt comes before Unadvise, keeping the list free of a
                                    // helper whose connection is being ended.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // When this was the sole helper, the point's wrapper
                                        // reference is released.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnContactStatusChange handlers follow the one-helper, one-cookie scheme used throughout
        /// the provider.
        /// </summary>
        public event DMSNMessengerEvents_OnContactStatusChangeEventHandler OnContactStatusChange
        {
            add
            {
                // Same provider-wide lock as every other accessor.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // If Init ran just above, this Advise is the first on the newly found point.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // The OnContactStatusChange handler is the only delegate set on this helper.
                    tmpSinkHelper.m_OnContactStatusChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Counts helpers of every event for the scan.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Entries whose OnContactStatusChange field is null are other
                                // events' subscriptions and never match here.
                                if ((tmpSinkHelper.m_OnContactStatusChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnContactStatusChangeDelegate.Equals(value)))
                                {
                                    // Example: helpers for OnContactStatusChange at indexes 0 and
                                    // 2 with equal handlers. Index 0 is removed first, and the one
                                    // at index 2 moves to index 1 for a later remove.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Runs only if nothing else was subscribed.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnContactPropertyChange subscriptions use the shared connection point and list.
        /// </summary>
        public event DMSNMessengerEvents_OnContactPropertyChangeEventHandler OnContactPropertyChange
        {
            add
            {
                // The lock covers the lazy Init and the list update.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // One Advise per handler added.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Marks this helper as an OnContactPropertyChange subscription.
                    tmpSinkHelper.m_OnContactPropertyChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Snapshot of the count, valid because the loop stops after one removal.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Matches on delegate equality against the OnContactPropertyChange
                                // field only.
                                if ((tmpSinkHelper.m_OnContactPropertyChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnContactPropertyChangeDelegate.Equals(value)))
                                {
                                    // Example: with one helper for each of five events and this
                                    // event's helper at index 3, the scan checks indexes 0 to 3
                                    // and stops there, and tmpCount 5 keeps the point.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    // Stops the scan after the first match.
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnContactBlockChange handlers are advised individually, each with its own helper and
        /// cookie.
        /// </summary>
        public event DMSNMessengerEvents_OnContactBlockChangeEventHandler OnContactBlockChange
        {
            add
            {
                // All accessors share this lock, so the Init check here sees any release made by a
                // prior remove.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // Connects the new helper to the client and obtains its cookie.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Stores the OnContactBlockChange handler for later matching by the remove
                    // accessor.
                    tmpSinkHelper.m_OnContactBlockChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // tmpCount reflects all helpers currently advised.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Helpers for other events fail the null check and do not match.
                                if ((tmpSinkHelper.m_OnContactBlockChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnContactBlockChangeDelegate.Equals(value)))
                                {
                                    // Example: a single OnContactBlockChange helper sits among
                                    // helpers for two other events. tmpCount is 3, so removing it
                                    // leaves the point in place.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Only the remove that empties the list reaches this
                                        // release.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnContactPagerChange is wired through the same helper-per-handler mechanism.
        /// </summary>
        public event DMSNMessengerEvents_OnContactPagerChangeEventHandler OnContactPagerChange
        {
            add
            {
                // Provider-wide mutual exclusion for this add.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // Advise registers the helper as a sink and returns its cookie.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Sets the helper's OnContactPagerChange handler.
                    tmpSinkHelper.m_OnContactPagerChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Bound for the scan, fixed before any removal.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Equality on the OnContactPagerChange field alone decides the
                                // match.
                                if ((tmpSinkHelper.m_OnContactPagerChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnContactPagerChangeDelegate.Equals(value)))
                                {
                                    // Example: with two helpers and a match at index 0, the list
                                    // keeps the helper at index 1 and the connection point stays
                                    // held.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    // Leaves the loop at once after the removal.
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnContactPhoneChange handlers each have their own connection to the client.
        /// </summary>
        public event DMSNMessengerEvents_OnContactPhoneChangeEventHandler OnContactPhoneChange
        {
            add
            {
                // The same lock guards every event's accessors.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // The point used here is shared with every other event's subscriptions.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Stores the OnContactPhoneChange handler on this helper.
                    tmpSinkHelper.m_OnContactPhoneChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Count includes helpers for every event.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // A helper whose OnContactPhoneChange field is null is passed over
                                // by the null check.
                                if ((tmpSinkHelper.m_OnContactPhoneChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnContactPhoneChangeDelegate.Equals(value)))
                                {
                                    // Example: the list holds only this OnContactPhoneChange
                                    // helper. It is removed, its cookie is unadvised, and tmpCount
                                    // 1 triggers the release below.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Releases the point's wrapper reference and resets state
                                        // for the next Init.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnUnreadEmailChange subscriptions are created and withdrawn like every other event's.
        /// </summary>
        public event DMSNMessengerEvents_OnUnreadEmailChangeEventHandler OnUnreadEmailChange
        {
            add
            {
                // The lock serialises this add with all other adds and removes.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // Each add advises a fresh sink on the client.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Records the OnUnreadEmailChange handler on the new helper.
                    tmpSinkHelper.m_OnUnreadEmailChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Count of all helpers across events, taken once.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Only a helper whose OnUnreadEmailChange field equals the handler
                                // matches.
                                if ((tmpSinkHelper.m_OnUnreadEmailChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnUnreadEmailChangeDelegate.Equals(value)))
                                {
                                    // Example: OnUnreadEmailChange helpers with handlers e1 and
                                    // e2. Removing e2 skips index 0 and removes index 1, leaving
                                    // e1 advised.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    // The first match ends the scan.
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// OnEmoticonListChange handlers are advised one helper at a time through the shared point.
        /// </summary>
        public event DMSNMessengerEvents_OnEmoticonListChangeEventHandler OnEmoticonListChange
        {
            add
            {
                // Last event of the provider, guarded by the same lock as the others.
                lock (this)
                {
                    // Inicializa o provedor do evento, se necessário.
                    if (m_ConnectionPoint == null)
                        Init();

                    // Cria um auxiliar do coletor de eventos e adiciona o
                    // delegate do método a ser chamado quando o evento é
                    // disparado.
                    DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                        new DMSNMessengerEvents_SinkHelper();

                    int tmpCookie;

                    // Advise returns the cookie that this helper keeps for Unadvise.
                    m_ConnectionPoint.Advise(
                        tmpSinkHelper,
                        out tmpCookie);

                    tmpSinkHelper.m_dwCookie = tmpCookie;

                    // Only the OnEmoticonListChange field is set on this helper.
                    tmpSinkHelper.m_OnEmoticonListChangeDelegate = value;

                    m_aEventSinkHelpers.Add(tmpSinkHelper);
                }
            }

            remove
            {
                lock (this)
                {
                    // (Se existir,) encontra o objeto manipulador de evento
                    // correto e o remove da lista.

                    if ((m_aEventSinkHelpers != null))
                    {
                        // Scan bound over all helpers.
                        int tmpCount = m_aEventSinkHelpers.Count;
                        int i = 0;

                        if (i < tmpCount)
                        {
                            do
                            {
                                DMSNMessengerEvents_SinkHelper tmpSinkHelper =
                                    ((DMSNMessengerEvents_SinkHelper)
                                    (m_aEventSinkHelpers[i]));

                                // Matching tests only the OnEmoticonListChange field, with the
                                // null check first.
                                if ((tmpSinkHelper.m_OnEmoticonListChangeDelegate != null) &&
                                    (tmpSinkHelper.m_OnEmoticonListChangeDelegate.Equals(value)))
                                {
                                    // Example: removing the sole OnEmoticonListChange helper when
                                    // an OnSignin helper also exists gives tmpCount 2, so the
                                    // point stays for OnSignin.
                                    m_aEventSinkHelpers.RemoveAt(i);
                                    m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                    // Se for a última assinatura de evento e
                                    // todas as assinaturas de eventos
                                    // tiverem sido atendidas, então libera o
                                    // objeto do Ponto de Conexão.
                                    if (tmpCount <= 1)
                                    {
                                        // Reached only when no other helper of any event remains.
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }

                                i += 1;

                            } while (i < tmpCount);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The argument is cast to IConnectionPointContainer and held for the provider's lifetime,
        /// so Init can look the connection point up again after every full release.
        /// </summary>
        public DMSNMessengerEvents_EventProvider(object param0)
        {
            // If the argument does not implement IConnectionPointContainer, the cast throws
            // InvalidCastException here. A null argument passes the cast, and the first add then
            // fails inside Init.
            m_ConnectionPointContainer =
                ((IConnectionPointContainer)(param0));
        }

        /// <summary>
        /// Dispose runs the instance's finalization at once and then stops the runtime from running
        /// it again at collection.
        /// </summary>
        public void Dispose()
        {
            // Object.Finalize is found by reflection and invoked on this instance. Reflection
            // calls on a virtual method dispatch to the most derived override, so this type's
            // finalization runs synchronously here.
            typeof(object)
                .GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(this, null);
            // The finalizer has just run, so this keeps the runtime from running it a second time
            // when the object is collected.
            GC.SuppressFinalize(this);
        }
    }
}
