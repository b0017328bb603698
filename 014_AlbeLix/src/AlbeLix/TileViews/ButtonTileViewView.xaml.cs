using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
// Lantedor
using Lantedor.Sdk.Workspace.Components;
using Lantedor.Sdk.Workspace.Pages;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace AlbeLix.TileViews
{
    /// <summary>
    /// Interaction logic for ButtonTileViewView.xaml
    /// </summary>

    public partial class ButtonTileViewView : UserControl
    {
        /// <summary>
        /// Registered with the default text "Not evaluated yet.", which the CurrentMonitor getter
        /// returns until a value is set on this instance; a locally set value takes precedence over
        /// that default.
        /// </summary>
        public static readonly DependencyProperty CurrentMonitorProperty =
            DependencyProperty.Register("CurrentMonitor", typeof(string), typeof(ButtonTileViewView), 
                new PropertyMetadata("Not evaluated yet."));

        /// <summary>
        /// The model that owns the shared lists, flags and logger this view reads. It is assigned
        /// once in the constructor, and every handler reaches the data and the device calls through
        /// it.
        /// </summary>
        private readonly ButtonTileViewModel m_model;
        /// <summary>
        /// Holds the most recent context handed to Update; each call replaces the previous one.
        /// </summary>
        private TilePluginContext m_context;
        private int lUpdateEventCntTotal = 0;
        /// <summary>
        /// Last seen value of the static ButtonTileViewModel.gUpdateEventCnt. The tick handler
        /// compares the two, calls UpdateEvent only when they differ, and then copies the new value
        /// here.
        /// </summary>
        private int lUpdateEventCnt = 0;
        /// <summary>
        /// Running total of events passed to FireCustomEvent since this view was built. It only
        /// grows, and the status line shows it on every tick.
        /// </summary>
        private int lEventCntTotal = 0;
        /// <summary>
        /// Number of matching events found on the previous successful UpdateEvent pass. Entries
        /// whose 1-based position in the filtered list is above this number are treated as new.
        /// </summary>
        private int lEventCntOld = 0;
        /// <summary>
        /// Position counter during one UpdateEvent pass. It is reset to zero at the start of each
        /// call and copied into lEventCntOld at the end of a pass that gets through the filter.
        /// </summary>
        private int lEventCntNew = 0;
        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher of the thread that created it, so the
        /// tick handler can change controls directly. The constructor sets a one-second interval.
        /// </summary>
        private DispatcherTimer dispatcherTimer = new DispatcherTimer();
        List<EntityList> lEntityList = new List<EntityList>();
        /// <summary>
        /// Filtered working copy of the shared event list, rebuilt on each UpdateEvent pass and
        /// bound to eventGrid. The same List instance is reused, so the grid has to be unbound
        /// before it is bound again or it will not pick up changes.
        /// </summary>
        List<EntityEvent> lEntityEventList = new List<EntityEvent>();
        /// <summary>
        /// Counts timer ticks to sequence start-up. Stages run on ticks 1 to 4, UpdateEvent only
        /// works once the count passes 2, and the count is clamped at 9 so it cannot grow without
        /// bound. RefreshConfigClick sets it back to 0 to replay the stages.
        /// </summary>
        private int lDelayCnt = 0;

        /// <summary>
        /// Workspace given to UpdateWS. The setter is private, so outside this class that method is
        /// the only way to change it.
        /// </summary>
        protected Lantedor.Sdk.Workspace.Workspace Workspace { get; private set; }
        
        /// <summary>
        /// Read-only dependency property. The key stays private, so only this class can call
        /// SetValue with it, while readers go through OwnerPropertyKey.DependencyProperty as the
        /// getter below does.
        /// </summary>
        private static readonly DependencyPropertyKey OwnerPropertyKey = DependencyProperty.RegisterReadOnly(
            "Owner", typeof(Page), typeof(ButtonTileViewView), new PropertyMetadata());

        /// <summary>
        /// Builds the visual tree, stores the model, and starts the one-second timer. It also hooks
        /// dispatcher shutdown so the model stops its trap listener when the application's
        /// dispatcher begins to shut down. Any exception is shown in a message box and then logged
        /// through the model's logger.
        /// </summary>
        public ButtonTileViewView(ButtonTileViewModel model)
        {
            try
            {
                // Creates the named controls from the XAML. Every grid, tab and button field used
                // below is null until this has run.
                InitializeComponent();
                
                // Stored before the timer starts, because the first tick already calls into the
                // model.
                m_model = model;

                // The handler is attached and the interval set before Start. As a result, the
                // first tick arrives about one second after construction and each later tick one
                // second after the last.
                dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
                dispatcherTimer.Start();

                // Stop listening for traps when the dispatcher shuts down
                Dispatcher.ShutdownStarted += (sender, e) =>
                {
                    m_model.StopListenTrap();
                };
            }
            catch (Exception ex)
            {
                // The exception is shown first and then logged. The logger is reached through
                // m_model, which is assigned right after InitializeComponent.
                MessageBox.Show(ex.ToString());
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Stores the context passed in; no further work happens here.
        /// </summary>
        public void Update(TilePluginContext context)
        {
            m_context = context;
        }

        /// <summary>
        /// Stores the workspace passed in through the private setter of Workspace.
        /// </summary>
        public void UpdateWS(Lantedor.Sdk.Workspace.Workspace workspace)
        {
            Workspace = workspace;
        }
        
        /// <summary>
        /// CLR wrapper over CurrentMonitorProperty, so bindings and code see the same stored value.
        /// </summary>
        public string CurrentMonitor
        {
            get { return (string)GetValue(CurrentMonitorProperty); }
            set { SetValue(CurrentMonitorProperty, value); }
        }
        
        /// <summary>
        /// The public getter reads through the key's DependencyProperty. The private setter must
        /// pass the key itself, because SetValue on a read-only dependency property requires it.
        /// </summary>
        public Page Owner
        {
            get { return (Page)GetValue(OwnerPropertyKey.DependencyProperty); }
            private set { SetValue(OwnerPropertyKey, value); }
        }

        /// <summary>
        /// GUID of the entity this tile belongs to. It is refreshed from m_model.GetIPGuid on each
        /// UpdateEvent pass and used to keep only that entity's events.
        /// </summary>
        public string lEntityGuid = "";
        /// <summary>
        /// Called by the tick handler whenever the model's static event counter changes. It copies
        /// the shared event list, keeps only this tile's entity's events, and calls FireCustomEvent
        /// for entries beyond the count seen last time. It then rebinds eventGrid and scrolls it to
        /// the end. Nothing is copied or rebound until lDelayCnt exceeds 2, so calls during the
        /// first two ticks leave the grid untouched.
        /// </summary>
        public void UpdateEvent()
        {
            try
            {
                lUpdateEventCntTotal++;

                // Cleared on every call, including calls that the gate below skips. lEventCntOld
                // is only updated when the gate is passed, so a skipped call does not disturb the
                // comparison.
                lEventCntNew = 0;

                // Waits until the third tick, after the model loaded its entity and setting lists
                // on tick 1 and started listening on tick 2.
                if (lDelayCnt > 2)
                {
                    try
                    {
                        // The static shared list is copied rather than filtered in place, so
                        // removing other entities' events here never changes the shared list
                        // itself. The copy holds the same event objects, not clones.
                        lEntityEventList.Clear();
                        ButtonTileViewModel.gEntityEventList.ForEach(i => lEntityEventList.Add(i));

                        // Fetched on each pass, so a change in the model's entity GUID is picked
                        // up at the next update.
                        lEntityGuid = m_model.GetIPGuid();

                        // Walks from the last index down, so removing an entry never shifts an
                        // index not yet visited; for 5 entries it checks 4, 3, 2, 1 and then 0. A
                        // CompareTo result other than 0 means the GUID strings differ.
                        for (int i = (lEntityEventList.Count - 1); i >= 0; i--)
                        {
                            if (lEntityEventList[i].EntityGuid.CompareTo(lEntityGuid) != 0)
                                lEntityEventList.Remove(lEntityEventList[i]);
                        }

                        // After the filter every remaining entry matches, so lEventCntNew takes
                        // the 1-based position of each entry in turn.
                        for (int i = 0; i < lEntityEventList.Count; i++)
                        {
                            if (lEntityEventList[i].EntityGuid.CompareTo(lEntityGuid) == 0)
                            {
                                lEventCntNew++;
                                // Fires only for positions past the previous count. If the last
                                // pass saw 3 matching events and there are now 5, positions 4 and
                                // 5 fire and lEventCntTotal grows by 2. This depends on new events
                                // being appended at the end of the shared list. If the filtered
                                // list shrinks, nothing fires and the smaller count becomes the
                                // new baseline.
                                if (lEventCntNew > lEventCntOld)
                                {
                                    lEventCntTotal++;
                                    // Only the event's Message text goes to the model, in list
                                    // order, so several new events fire one after another within
                                    // the same tick.
                                    m_model.FireCustomEvent(lEntityEventList[i].Message);
                                }
                            }
                        }
                        // Becomes the baseline for the next pass. An exception earlier in this
                        // block skips this line and leaves the old baseline in place.
                        lEventCntOld = lEventCntNew;
                    }
                    catch (Exception ex)
                    {
                        // Filtering failures are shown in a message box and written into the
                        // status text, where they stay until the next tick rewrites the status
                        // line. The grid is still rebound below with whatever the list holds.
                        MessageBox.Show(ex.ToString());
                        txtStatus.Text = ex.ToString();
                    }

                    // Assigning the same List to ItemsSource again would not count as a change,
                    // and the grid would keep its old rows. Clearing it first forces a full
                    // re-read.
                    eventGrid.ItemsSource = null;
                    eventGrid.ItemsSource = lEntityEventList;

                    // Scrolls to the newest event, which the filter keeps at the end of the list.
                    if (eventGrid.Items.Count > 0)
                    {
                        // Finds the grid's ScrollViewer through its template: the first visual
                        // child is expected to be a Decorator whose Child is the ScrollViewer. If
                        // the template is shaped differently, either cast yields null and the
                        // scroll is skipped.
                        Decorator dec = VisualTreeHelper.GetChild(eventGrid, 0) as Decorator;
                        if (dec != null)
                        {
                            ScrollViewer scroll = dec.Child as ScrollViewer;
                            if (scroll != null)
                            {
                                scroll.ScrollToEnd();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors outside the inner block, including those from rebinding and scrolling,
                // are logged without a message box.
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Redraws the data tab for the connection whose NetLinkIP equals pIP. It points the
        /// model's current lists at that connection's stored lists, shows one tab per attached
        /// device with an FP or M8 header, hides the rest, and binds all 25 grids. An empty or
        /// unknown pIP hides every device tab and binds empty lists. The tick handler calls it when
        /// gDataDisplayRefreshFlag is set and clears the flag afterwards.
        /// </summary>
        private void Update_Data(string pIP)
        {
            try
            {
                bool lip_ok = false;
                int ip_count = 0;
                int index = 0;

                // An empty string skips the search. Otherwise the loop stops at the first
                // connection whose NetLinkIP text is equal, and ip_count is that connection's
                // index. When nothing matches, ip_count ends at the list length and lip_ok stays
                // false, which keeps ip_count from being used as an index.
                if (pIP.Length > 0)
                {
                    ip_count = 0;
                    while (ip_count < m_model.gNetLinkConnectList.Length)
                    {
                        if (pIP == m_model.gNetLinkConnectList[ip_count].NetLinkIP)
                        {
                            lip_ok = true;
                            break;
                        }
                        ip_count++;
                    }
                }

                // Every grid is unbound before any list changes, so no grid still shows rows from
                // the previous connection while the new lists are assigned.
                MCUData.ItemsSource = null;
                Dev1Data.ItemsSource = null;
                Dev2Data.ItemsSource = null;
                Dev3Data.ItemsSource = null;
                Dev4Data.ItemsSource = null;
                Dev5Data.ItemsSource = null;
                Dev6Data.ItemsSource = null;
                Dev7Data.ItemsSource = null;
                Dev8Data.ItemsSource = null;
                Dev9Data.ItemsSource = null;
                Dev10Data.ItemsSource = null;
                Dev11Data.ItemsSource = null;
                Dev12Data.ItemsSource = null;
                Dev13Data.ItemsSource = null;
                Dev14Data.ItemsSource = null;
                Dev15Data.ItemsSource = null;
                Dev16Data.ItemsSource = null;
                Dev17Data.ItemsSource = null;
                Dev18Data.ItemsSource = null;
                Dev19Data.ItemsSource = null;
                Dev20Data.ItemsSource = null;
                Dev21Data.ItemsSource = null;
                Dev22Data.ItemsSource = null;
                Dev23Data.ItemsSource = null;
                Dev24Data.ItemsSource = null;

                if (lip_ok)
                {
                    // gArrayMCUDataList holds one list per connection index. The chosen list
                    // becomes the model's current controller list, which is bound to MCUData
                    // below.
                    m_model.gMCUDataList = m_model.gArrayMCUDataList[ip_count];

                    // Copies the per-device lists for the FP devices, which occupy slots 0 to
                    // FPXCount-1. The i < 24 test caps the copy at the 24 slots the view has.
                    for (int i = 0; (i < m_model.gNetLinkConnectList[ip_count].FPXCount) && (i < 24); i++)
                    {
                        m_model.gDevXDataList[i] = m_model.gArrayDevXDataList[i, ip_count];
                    }

                    // Continues with the M8 devices right after the FP ones. With FPXCount 3 and
                    // M8XCount 2, the first loop copies slots 0 to 2 and this one copies slots 3
                    // and 4. A combined count above 24 still stops at slot 23.
                    for (int i = m_model.gNetLinkConnectList[ip_count].FPXCount; (i < (m_model.gNetLinkConnectList[ip_count].M8XCount + m_model.gNetLinkConnectList[ip_count].FPXCount)) && (i < 24); i++)
                    {
                        m_model.gDevXDataList[i] = m_model.gArrayDevXDataList[i, ip_count];
                    }

                    // Each of the 24 blocks below handles one slot. A slot is shown when its
                    // 0-based index is below FPXCount + M8XCount. Its header is FP plus its
                    // 1-based number while the index is below FPXCount, and otherwise M8- plus its
                    // position among the M8 devices. With FPXCount 0 and M8XCount 1, slot 0 is
                    // visible and headed M8-1, since 0 + 1 - 0 is 1.
                    index = 0;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev1Data.Visibility = Visibility.Visible;
                        TabDev1.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev1.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev1.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev1Data.Visibility = Visibility.Hidden;
                        TabDev1.Visibility = Visibility.Hidden;
                    }

                    index++;
                    // Slot index 1. With FPXCount 2 and M8XCount 0, the total 2 exceeds 1 and
                    // FPXCount 2 exceeds 1, so the header becomes FP2.
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev2Data.Visibility = Visibility.Visible;
                        TabDev2.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev2.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev2.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev2Data.Visibility = Visibility.Hidden;
                        TabDev2.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev3Data.Visibility = Visibility.Visible;
                        TabDev3.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev3.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev3.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev3Data.Visibility = Visibility.Hidden;
                        TabDev3.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev4Data.Visibility = Visibility.Visible;
                        TabDev4.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev4.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev4.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev4Data.Visibility = Visibility.Hidden;
                        TabDev4.Visibility = Visibility.Hidden;
                    }

                    index++;
                    // Slot index 4. With FPXCount 3 and M8XCount 4, the total 7 exceeds 4 but
                    // FPXCount does not, so the header is M8- followed by 4 + 1 - 3, that is M8-2.
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev5Data.Visibility = Visibility.Visible;
                        TabDev5.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev5.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev5.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev5Data.Visibility = Visibility.Hidden;
                        TabDev5.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev6Data.Visibility = Visibility.Visible;
                        TabDev6.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev6.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev6.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev6Data.Visibility = Visibility.Hidden;
                        TabDev6.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev7Data.Visibility = Visibility.Visible;
                        TabDev7.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev7.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev7.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev7Data.Visibility = Visibility.Hidden;
                        TabDev7.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev8Data.Visibility = Visibility.Visible;
                        TabDev8.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev8.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev8.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev8Data.Visibility = Visibility.Hidden;
                        TabDev8.Visibility = Visibility.Hidden;
                    }

                    index++;
                    // Slot index 8. With FPXCount 8 and M8XCount 0, the total 8 does not exceed 8,
                    // so this tab and its grid are hidden.
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev9Data.Visibility = Visibility.Visible;
                        TabDev9.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev9.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev9.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev9Data.Visibility = Visibility.Hidden;
                        TabDev9.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev10Data.Visibility = Visibility.Visible;
                        TabDev10.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev10.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev10.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev10Data.Visibility = Visibility.Hidden;
                        TabDev10.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev11Data.Visibility = Visibility.Visible;
                        TabDev11.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev11.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev11.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev11Data.Visibility = Visibility.Hidden;
                        TabDev11.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev12Data.Visibility = Visibility.Visible;
                        TabDev12.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev12.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev12.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev12Data.Visibility = Visibility.Hidden;
                        TabDev12.Visibility = Visibility.Hidden;
                    }

                    index++;
                    // Slot index 12. With FPXCount 10 and M8XCount 6, the total 16 exceeds 12 but
                    // FPXCount does not, giving 12 + 1 - 10, so the header reads M8-3.
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev13Data.Visibility = Visibility.Visible;
                        TabDev13.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev13.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev13.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev13Data.Visibility = Visibility.Hidden;
                        TabDev13.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev14Data.Visibility = Visibility.Visible;
                        TabDev14.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev14.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev14.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev14Data.Visibility = Visibility.Hidden;
                        TabDev14.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev15Data.Visibility = Visibility.Visible;
                        TabDev15.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev15.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev15.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev15Data.Visibility = Visibility.Hidden;
                        TabDev15.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev16Data.Visibility = Visibility.Visible;
                        TabDev16.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev16.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev16.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev16Data.Visibility = Visibility.Hidden;
                        TabDev16.Visibility = Visibility.Hidden;
                    }

                    index++;
                    // Slot index 16. With FPXCount 16 and M8XCount 2, the total 18 exceeds 16
                    // while FPXCount 16 does not, so the first M8 device sits here as M8-1.
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev17Data.Visibility = Visibility.Visible;
                        TabDev17.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev17.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev17.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev17Data.Visibility = Visibility.Hidden;
                        TabDev17.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev18Data.Visibility = Visibility.Visible;
                        TabDev18.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev18.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev18.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev18Data.Visibility = Visibility.Hidden;
                        TabDev18.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev19Data.Visibility = Visibility.Visible;
                        TabDev19.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev19.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev19.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev19Data.Visibility = Visibility.Hidden;
                        TabDev19.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev20Data.Visibility = Visibility.Visible;
                        TabDev20.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev20.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev20.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev20Data.Visibility = Visibility.Hidden;
                        TabDev20.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev21Data.Visibility = Visibility.Visible;
                        TabDev21.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev21.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev21.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev21Data.Visibility = Visibility.Hidden;
                        TabDev21.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev22Data.Visibility = Visibility.Visible;
                        TabDev22.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev22.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev22.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev22Data.Visibility = Visibility.Hidden;
                        TabDev22.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev23Data.Visibility = Visibility.Visible;
                        TabDev23.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev23.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev23.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev23Data.Visibility = Visibility.Hidden;
                        TabDev23.Visibility = Visibility.Hidden;
                    }

                    index++;
                    // Last slot, index 23. With FPXCount 12 and M8XCount 12, the total 24 exceeds
                    // 23 and the header is M8-12. Devices past the 24th have no tab, which matches
                    // the i < 24 cap on the copy loops.
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev24Data.Visibility = Visibility.Visible;
                        TabDev24.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev24.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev24.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev24Data.Visibility = Visibility.Hidden;
                        TabDev24.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // For an unknown connection, fresh empty lists replace the model's current
                    // ones, so every grid bound below shows no rows. The 24 assignments mean
                    // gDevXDataList needs at least 24 entries.
                    m_model.gMCUDataList = new List<ParameterData>();
                    for (int i = 0; i < 24; i++)
                    {
                        m_model.gDevXDataList[i] = new List<ParameterData>();
                    }

                    // Hidden, unlike Collapsed, keeps each element's layout space while it is not
                    // shown.
                    TabDev1.Visibility = Visibility.Hidden;
                    TabDev2.Visibility = Visibility.Hidden;
                    TabDev3.Visibility = Visibility.Hidden;
                    TabDev4.Visibility = Visibility.Hidden;
                    TabDev5.Visibility = Visibility.Hidden;
                    TabDev6.Visibility = Visibility.Hidden;
                    TabDev7.Visibility = Visibility.Hidden;
                    TabDev8.Visibility = Visibility.Hidden;
                    TabDev9.Visibility = Visibility.Hidden;
                    TabDev10.Visibility = Visibility.Hidden;
                    TabDev11.Visibility = Visibility.Hidden;
                    TabDev12.Visibility = Visibility.Hidden;
                    TabDev13.Visibility = Visibility.Hidden;
                    TabDev14.Visibility = Visibility.Hidden;
                    TabDev15.Visibility = Visibility.Hidden;
                    TabDev16.Visibility = Visibility.Hidden;
                    TabDev17.Visibility = Visibility.Hidden;
                    TabDev18.Visibility = Visibility.Hidden;
                    TabDev19.Visibility = Visibility.Hidden;
                    TabDev20.Visibility = Visibility.Hidden;
                    TabDev21.Visibility = Visibility.Hidden;
                    TabDev22.Visibility = Visibility.Hidden;
                    TabDev23.Visibility = Visibility.Hidden;
                    TabDev24.Visibility = Visibility.Hidden;

                    Dev1Data.Visibility = Visibility.Hidden;
                    Dev2Data.Visibility = Visibility.Hidden;
                    Dev3Data.Visibility = Visibility.Hidden;
                    Dev4Data.Visibility = Visibility.Hidden;
                    Dev5Data.Visibility = Visibility.Hidden;
                    Dev6Data.Visibility = Visibility.Hidden;
                    Dev7Data.Visibility = Visibility.Hidden;
                    Dev8Data.Visibility = Visibility.Hidden;
                    Dev9Data.Visibility = Visibility.Hidden;
                    Dev10Data.Visibility = Visibility.Hidden;
                    Dev11Data.Visibility = Visibility.Hidden;
                    Dev12Data.Visibility = Visibility.Hidden;
                    Dev13Data.Visibility = Visibility.Hidden;
                    Dev14Data.Visibility = Visibility.Hidden;
                    Dev15Data.Visibility = Visibility.Hidden;
                    Dev16Data.Visibility = Visibility.Hidden;
                    Dev17Data.Visibility = Visibility.Hidden;
                    Dev18Data.Visibility = Visibility.Hidden;
                    Dev19Data.Visibility = Visibility.Hidden;
                    Dev20Data.Visibility = Visibility.Hidden;
                    Dev21Data.Visibility = Visibility.Hidden;
                    Dev22Data.Visibility = Visibility.Hidden;
                    Dev23Data.Visibility = Visibility.Hidden;
                    Dev24Data.Visibility = Visibility.Hidden;
                }
                // Binding happens after the branch in both outcomes, so the grids receive
                // whichever lists the branch left in the model.
                MCUData.ItemsSource = m_model.gMCUDataList;

                index = 0;
                // Slots are bound in order from 0 to 23. When a connection is found, slots past
                // its device count keep whatever list they held before, but their tabs were hidden
                // above.
                Dev1Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev2Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev3Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev4Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev5Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev6Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev7Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev8Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev9Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev10Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev11Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev12Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev13Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev14Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev15Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev16Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev17Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev18Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev19Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev20Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev21Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev22Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev23Data.ItemsSource = m_model.gDevXDataList[index];

                index++;
                Dev24Data.ItemsSource = m_model.gDevXDataList[index];
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Redraws the settings tab for the connection whose NetLinkIP equals pIP, using the same
        /// visibility and FP/M8 header rules as Update_Data. Unlike Update_Data, it does not copy
        /// or replace any lists: it binds gMCUSetList and gDevXSetList as they stand. Both callers
        /// here run the model's UpdateSet_FromIP immediately before it.
        /// </summary>
        private void Update_Set(string pIP)
        {
            try
            {
                bool lip_ok = false;
                int ip_count = 0;
                int index = 0;

                // Same lookup as in Update_Data: ip_count is a valid index only when lip_ok
                // becomes true.
                if (pIP.Length > 0)
                {
                    ip_count = 0;
                    while (ip_count < m_model.gNetLinkConnectList.Length)
                    {
                        if (pIP == m_model.gNetLinkConnectList[ip_count].NetLinkIP)
                        {
                            lip_ok = true;
                            break;
                        }
                        ip_count++;
                    }
                }

                // The controller settings grid is rebound whether or not the connection is found.
                // The null step forces the grid to re-read the list even when gMCUSetList is the
                // same instance.
                MCUSet.ItemsSource = null;
                MCUSet.ItemsSource = m_model.gMCUSetList;

                // Device settings grids are unbound here and rebound at the end, after their tabs'
                // visibility is decided.
                Dev1Set.ItemsSource = null;
                Dev2Set.ItemsSource = null;
                Dev3Set.ItemsSource = null;
                Dev4Set.ItemsSource = null;
                Dev5Set.ItemsSource = null;
                Dev6Set.ItemsSource = null;
                Dev7Set.ItemsSource = null;
                Dev8Set.ItemsSource = null;
                Dev9Set.ItemsSource = null;
                Dev10Set.ItemsSource = null;
                Dev11Set.ItemsSource = null;
                Dev12Set.ItemsSource = null;
                Dev13Set.ItemsSource = null;
                Dev14Set.ItemsSource = null;
                Dev15Set.ItemsSource = null;
                Dev16Set.ItemsSource = null;
                Dev17Set.ItemsSource = null;
                Dev18Set.ItemsSource = null;
                Dev19Set.ItemsSource = null;
                Dev20Set.ItemsSource = null;
                Dev21Set.ItemsSource = null;
                Dev22Set.ItemsSource = null;
                Dev23Set.ItemsSource = null;
                Dev24Set.ItemsSource = null;

                // Connection found: the per-slot rules from Update_Data are applied to the
                // settings tabs and grids.
                if (lip_ok)
                {
                    index = 0;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev1Set.Visibility = Visibility.Visible;
                        TabDev1Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev1Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev1Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev1Set.Visibility = Visibility.Hidden;
                        TabDev1Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev2Set.Visibility = Visibility.Visible;
                        TabDev2Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev2Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev2Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev2Set.Visibility = Visibility.Hidden;
                        TabDev2Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    // Slot index 2. With FPXCount 1 and M8XCount 1, the total 2 does not exceed 2,
                    // so this settings tab is hidden.
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev3Set.Visibility = Visibility.Visible;
                        TabDev3Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev3Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev3Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev3Set.Visibility = Visibility.Hidden;
                        TabDev3Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev4Set.Visibility = Visibility.Visible;
                        TabDev4Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev4Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev4Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev4Set.Visibility = Visibility.Hidden;
                        TabDev4Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev5Set.Visibility = Visibility.Visible;
                        TabDev5Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev5Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev5Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev5Set.Visibility = Visibility.Hidden;
                        TabDev5Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev6Set.Visibility = Visibility.Visible;
                        TabDev6Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev6Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev6Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev6Set.Visibility = Visibility.Hidden;
                        TabDev6Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev7Set.Visibility = Visibility.Visible;
                        TabDev7Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev7Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev7Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev7Set.Visibility = Visibility.Hidden;
                        TabDev7Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    // Slot index 7. With FPXCount 4 and M8XCount 4, the total 8 exceeds 7 but
                    // FPXCount does not, so the header is 7 + 1 - 4, that is M8-4.
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev8Set.Visibility = Visibility.Visible;
                        TabDev8Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev8Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev8Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev8Set.Visibility = Visibility.Hidden;
                        TabDev8Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev9Set.Visibility = Visibility.Visible;
                        TabDev9Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev9Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev9Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev9Set.Visibility = Visibility.Hidden;
                        TabDev9Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev10Set.Visibility = Visibility.Visible;
                        TabDev10Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev10Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev10Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev10Set.Visibility = Visibility.Hidden;
                        TabDev10Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev11Set.Visibility = Visibility.Visible;
                        TabDev11Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev11Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev11Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev11Set.Visibility = Visibility.Hidden;
                        TabDev11Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev12Set.Visibility = Visibility.Visible;
                        TabDev12Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev12Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev12Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev12Set.Visibility = Visibility.Hidden;
                        TabDev12Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev13Set.Visibility = Visibility.Visible;
                        TabDev13Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev13Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev13Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev13Set.Visibility = Visibility.Hidden;
                        TabDev13Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev14Set.Visibility = Visibility.Visible;
                        TabDev14Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev14Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev14Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev14Set.Visibility = Visibility.Hidden;
                        TabDev14Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev15Set.Visibility = Visibility.Visible;
                        TabDev15Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev15Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev15Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev15Set.Visibility = Visibility.Hidden;
                        TabDev15Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev16Set.Visibility = Visibility.Visible;
                        TabDev16Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev16Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev16Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev16Set.Visibility = Visibility.Hidden;
                        TabDev16Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev17Set.Visibility = Visibility.Visible;
                        TabDev17Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev17Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev17Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev17Set.Visibility = Visibility.Hidden;
                        TabDev17Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev18Set.Visibility = Visibility.Visible;
                        TabDev18Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev18Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev18Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev18Set.Visibility = Visibility.Hidden;
                        TabDev18Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev19Set.Visibility = Visibility.Visible;
                        TabDev19Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev19Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev19Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev19Set.Visibility = Visibility.Hidden;
                        TabDev19Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    // Slot index 19. With FPXCount 20 and M8XCount 0, both the total and FPXCount
                    // exceed 19, so the header is FP20.
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev20Set.Visibility = Visibility.Visible;
                        TabDev20Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev20Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev20Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev20Set.Visibility = Visibility.Hidden;
                        TabDev20Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev21Set.Visibility = Visibility.Visible;
                        TabDev21Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev21Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev21Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev21Set.Visibility = Visibility.Hidden;
                        TabDev21Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev22Set.Visibility = Visibility.Visible;
                        TabDev22Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev22Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev22Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev22Set.Visibility = Visibility.Hidden;
                        TabDev22Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev23Set.Visibility = Visibility.Visible;
                        TabDev23Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev23Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev23Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev23Set.Visibility = Visibility.Hidden;
                        TabDev23Set.Visibility = Visibility.Hidden;
                    }

                    index++;
                    if ((m_model.gNetLinkConnectList[ip_count].FPXCount + m_model.gNetLinkConnectList[ip_count].M8XCount) > index)
                    {
                        Dev24Set.Visibility = Visibility.Visible;
                        TabDev24Set.Visibility = Visibility.Visible;
                        if (m_model.gNetLinkConnectList[ip_count].FPXCount > index)
                        {
                            TabDev24Set.Header = "FP" + (index + 1);
                        }
                        else
                        {
                            TabDev24Set.Header = "M8-" + (index + 1 - m_model.gNetLinkConnectList[ip_count].FPXCount);
                        }
                    }
                    else
                    {
                        Dev24Set.Visibility = Visibility.Hidden;
                        TabDev24Set.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // Connection not found: every device settings tab and grid is hidden. Unlike
                    // Update_Data, the model's set lists are left as they are.
                    TabDev1Set.Visibility = Visibility.Hidden;
                    TabDev2Set.Visibility = Visibility.Hidden;
                    TabDev3Set.Visibility = Visibility.Hidden;
                    TabDev4Set.Visibility = Visibility.Hidden;
                    TabDev5Set.Visibility = Visibility.Hidden;
                    TabDev6Set.Visibility = Visibility.Hidden;
                    TabDev7Set.Visibility = Visibility.Hidden;
                    TabDev8Set.Visibility = Visibility.Hidden;
                    TabDev9Set.Visibility = Visibility.Hidden;
                    TabDev10Set.Visibility = Visibility.Hidden;
                    TabDev11Set.Visibility = Visibility.Hidden;
                    TabDev12Set.Visibility = Visibility.Hidden;
                    TabDev13Set.Visibility = Visibility.Hidden;
                    TabDev14Set.Visibility = Visibility.Hidden;
                    TabDev15Set.Visibility = Visibility.Hidden;
                    TabDev16Set.Visibility = Visibility.Hidden;
                    TabDev17Set.Visibility = Visibility.Hidden;
                    TabDev18Set.Visibility = Visibility.Hidden;
                    TabDev19Set.Visibility = Visibility.Hidden;
                    TabDev20Set.Visibility = Visibility.Hidden;
                    TabDev21Set.Visibility = Visibility.Hidden;
                    TabDev22Set.Visibility = Visibility.Hidden;
                    TabDev23Set.Visibility = Visibility.Hidden;
                    TabDev24Set.Visibility = Visibility.Hidden;

                    Dev1Set.Visibility = Visibility.Hidden;
                    Dev2Set.Visibility = Visibility.Hidden;
                    Dev3Set.Visibility = Visibility.Hidden;
                    Dev4Set.Visibility = Visibility.Hidden;
                    Dev5Set.Visibility = Visibility.Hidden;
                    Dev6Set.Visibility = Visibility.Hidden;
                    Dev7Set.Visibility = Visibility.Hidden;
                    Dev8Set.Visibility = Visibility.Hidden;
                    Dev9Set.Visibility = Visibility.Hidden;
                    Dev10Set.Visibility = Visibility.Hidden;
                    Dev11Set.Visibility = Visibility.Hidden;
                    Dev12Set.Visibility = Visibility.Hidden;
                    Dev13Set.Visibility = Visibility.Hidden;
                    Dev14Set.Visibility = Visibility.Hidden;
                    Dev15Set.Visibility = Visibility.Hidden;
                    Dev16Set.Visibility = Visibility.Hidden;
                    Dev17Set.Visibility = Visibility.Hidden;
                    Dev18Set.Visibility = Visibility.Hidden;
                    Dev19Set.Visibility = Visibility.Hidden;
                    Dev20Set.Visibility = Visibility.Hidden;
                    Dev21Set.Visibility = Visibility.Hidden;
                    Dev22Set.Visibility = Visibility.Hidden;
                    Dev23Set.Visibility = Visibility.Hidden;
                    Dev24Set.Visibility = Visibility.Hidden;
                }

                // Each settings grid gets the list at its slot in gDevXSetList, as loaded by the
                // UpdateSet_FromIP call that both callers make just before this method.
                // gDevXSetList needs at least 24 entries.
                index = 0;
                Dev1Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev2Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev3Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev4Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev5Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev6Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev7Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev8Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev9Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev10Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev11Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev12Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev13Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev14Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev15Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev16Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev17Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev18Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev19Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev20Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev21Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev22Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev23Set.ItemsSource = m_model.gDevXSetList[index];

                index++;
                Dev24Set.ItemsSource = m_model.gDevXSetList[index];
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }
        /// <summary>
        /// Fills both connection combo boxes from the model's settings list. Each setting that has
        /// a host name and belongs to this tile's entity gets one "host:port" entry, and the same
        /// text is written into gNetLinkConnectList so that later string lookups can find the
        /// connection. The tick handler calls it on tick 2, after the model loaded its setting
        /// lists on tick 1.
        /// </summary>
        private void Update_IPDataList()
        {
            try
            {
                string laEntityGuid = "";

                // The entity GUID is read before Init_List runs and is then used to keep only this
                // entity's settings.
                laEntityGuid = m_model.GetIPGuid();
                m_model.Init_List();
                // Clearing the items drops the current selection, which can raise the combo boxes'
                // SelectionChanged handlers. Those handlers treat a missing selection as an empty
                // string.
                IPDataList.Items.Clear();

                IPSetList.Items.Clear();

                // The same index i addresses gSNMPSettingList and gNetLinkConnectList, so a
                // setting and its connection entry share a position. gNetLinkConnectList must
                // therefore have an entry at every index where a matching setting sits.
                for (int i = 0; i < m_model.gSNMPSettingList.Count; i++)
                {
                    // Settings with an empty host name are skipped, so their connection entries
                    // keep whatever NetLinkIP they held before.
                    if (m_model.gSNMPSettingList[i].HostName.Length > 0)
                    {
                        // A CompareTo result of 0 means the setting's GUID text equals this tile's
                        // entity GUID.
                        if (m_model.gSNMPSettingList[i].EntityGuid.CompareTo(laEntityGuid) == 0)
                        {
                            // For host name "unit" and port 443 the entry reads "unit:443".
                            // btnTestSnmp_Click and the submit methods later split this text on
                            // ':' to recover the host and the port.
                            string lstrAddIP = m_model.gSNMPSettingList[i].HostName + ":" + m_model.gSNMPSettingList[i].HTTPSPort;
                            IPDataList.Items.Add(lstrAddIP);
                            IPSetList.Items.Add(lstrAddIP);
                            // Each rebuild rewrites the stored text for this index, so the lookups
                            // in Update_Data, Update_Set and the selection handlers compare
                            // against the latest entries.
                            m_model.gNetLinkConnectList[i].NetLinkIP = lstrAddIP;
                        }
                    }
                }
                // Selecting the first data entry raises ComboBox_Data_SelectionChanged, which
                // stores that text as the display IP and raises the refresh flag, so the next tick
                // draws its data. IPSetList gets no selection here, so the settings tab stays
                // empty until an entry is picked there.
                IPDataList.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Replays the start-up sequence. The three buttons are disabled until tick 4 enables them
        /// again, monitoring is toggled now, and lDelayCnt goes to 0. Ticks 1 to 4 then reload the
        /// lists, restart listening, rebuild the combo boxes and toggle monitoring once more.
        /// </summary>
        private void RefreshConfigClick(object sender, RoutedEventArgs e)
        {
            try
            {
                btnLoadConfig.IsEnabled = false;
                btnMonitor.IsEnabled = false;
                btnTest.IsEnabled = false;
                // With monitoring on, this call stops it and the replayed tick 3 starts it again.
                // With monitoring off, this call starts it and tick 3 stops it, so after the
                // replay monitoring is back in the state it had before the click.
                btnMonitor_Click(null,null);
                // Set after the toggle, so the next tick sees 1 and reruns stage one.
                lDelayCnt = 0;
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Adds a fixed test event with a loopback address as its source IP. AddEventMsg records it
        /// for every entity that has events enabled and is monitoring.
        /// </summary>
        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            try 
            { 
                string lMessage;
                string ldateTime;
                string lIP;

                lIP = "127.0.0.1";
                DateTime localDate = DateTime.Now;
                // The "G" format is the general pattern, short date plus long time, in the current
                // culture, so the stored text follows the machine's regional settings.
                ldateTime = localDate.ToString("G");
                lMessage = "Custom Test Event!";
                // Time text, source and message reach the model as three separate strings.
                m_model.AddEventMsg(ldateTime, lIP, lMessage);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Runs once a second on the UI thread. Ticks 1 to 4 perform the start-up stages in order,
        /// one stage per tick. Every tick then updates the status line, runs UpdateEvent when the
        /// model's static event counter has changed, and redraws the data tab when the refresh flag
        /// is set. Exceptions are logged, and the timer keeps running.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Incremented first, so the first tick after construction or after
                // RefreshConfigClick sees 1.
                lDelayCnt++;

                // Stage 1: the model loads its entity list and its receive and setting lists,
                // which stage 2 and Update_IPDataList read.
                if (lDelayCnt == 1)
                {
                    m_model.UpdateEntiyList();
                    m_model.GetSNMPReceiveSetting();
                    m_model.GetSNMPSettingList();
                }

                // Stage 2, one tick later: the model starts trap listening and scanning, then the
                // combo boxes are filled from the lists loaded in stage 1.
                if (lDelayCnt == 2)
                {
                    m_model.StartListenTrap();
                    m_model.StartScanSNMPDate();
                    Update_IPDataList();
                }

                // Stage 3: toggles monitoring. On first start lMonitorFlag is true, so this call
                // passes true to the model and the button then reads Stop Monitor.
                if (lDelayCnt == 3)
                {
                    btnMonitor_Click(null, null);
                }

                // Stage 4: enables the buttons that RefreshConfigClick disabled; on first start it
                // simply sets them enabled.
                if (lDelayCnt == 4)
                {
                    btnLoadConfig.IsEnabled = true;
                    btnMonitor.IsEnabled = true;
                    btnTest.IsEnabled = true;
                }

                // Clamped at 9. Once past the start-up stages the counter stops growing and stays
                // above 2, so UpdateEvent keeps working. It never returns to a stage value unless
                // RefreshConfigClick resets it.
                if (lDelayCnt > 9)
                    lDelayCnt = 9;

                // Written on every tick, which also replaces any error text that UpdateEvent put
                // into txtStatus on an earlier tick.
                txtStatus.Text = "Trap Receive Status: " + m_model.GetThreadState() + "; Events: " + lEventCntTotal;

                // An inequality test, not greater-than: any change in the shared counter since the
                // last tick triggers one UpdateEvent call, however many increments happened in
                // between.
                if (lUpdateEventCnt != ButtonTileViewModel.gUpdateEventCnt)
                {
                    lUpdateEventCnt = ButtonTileViewModel.gUpdateEventCnt;
                    UpdateEvent();
                }

                // Redraw requested by the data combo box or the test button. The flag is cleared
                // only after Update_Data returns, and btnTestSnmp_Click refuses new requests while
                // it is still set.
                if (m_model.gDataDisplayRefreshFlag == true)
                {
                    Update_Data(m_model.gDataDisplayIP);
                    m_model.gDataDisplayRefreshFlag = false;
                }
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// LoadingRow handler that numbers each row from 1 by its position in the items, so the
        /// first row's header shows 1 and the tenth shows 10.
        /// </summary>
        private void Add_RowHeaderNumber(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void DeviceDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        { }

        /// <summary>
        /// True means the next toggle passes true to the model and changes the button to Stop
        /// Monitor; false means it passes false and changes the button to Start Monitor. After each
        /// toggle the button text names the action the next click will take.
        /// </summary>
        private bool lMonitorFlag = true;
        /// <summary>
        /// Toggles monitoring in the model and flips the button text. Stage 3 of the timer and
        /// RefreshConfigClick also call it with null arguments, which is why it reads nothing from
        /// sender or e.
        /// </summary>
        private void btnMonitor_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                if (lMonitorFlag)
                {
                    // The flag's value before flipping tells the model which way to switch, and
                    // the text and flag are updated only after the model call returns.
                    m_model.btnMonitorClick(lMonitorFlag);
                    btnMonitor.Content = "Stop Monitor";
                    lMonitorFlag = false;
                }
                else
                { 
                    m_model.btnMonitorClick(lMonitorFlag);
                    btnMonitor.Content = "Start Monitor";
                    lMonitorFlag = true;
                }
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Stores the selected "host:port" as the model's display IP and raises the refresh flag.
        /// The redraw itself happens on the next tick, through Update_Data.
        /// </summary>
        private void ComboBox_Data_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try 
            { 
                string lstrSelectIP = "";
                try
                {
                    // SelectedItem is null when nothing is selected, for example right after the
                    // items are cleared, and ToString then throws. The catch turns that into an
                    // empty string, which Update_Data treats as no connection.
                    lstrSelectIP = IPDataList.SelectedItem.ToString();
                }
                catch (Exception)
                {
                    lstrSelectIP = "";
                }

                m_model.gDataDisplayIP = lstrSelectIP;
                m_model.gDataDisplayRefreshFlag = true;
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Resolves the chosen "host:port" to its index in gNetLinkConnectList, asks the model to
        /// load that connection's settings, and then redraws the settings tab. The index is kept in
        /// gSetDataDisplayIPIndex for SetDevX_Process.
        /// </summary>
        private void ComboBox_SetData_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try 
            { 
                string lstrSelectIP = "";
                try
                {
                    // A missing selection becomes an empty string, which leaves the index at -1
                    // and hides every device settings tab.
                    lstrSelectIP = IPSetList.SelectedItem.ToString(); ;
                }
                catch (Exception)
                {
                    lstrSelectIP = "";
                }

                // Reset before the search, so a failed match leaves -1 and SetDevX_Process then
                // ignores device submits.
                m_model.gSetDataDisplayIPIndex = -1;
                if (lstrSelectIP.Length > 0)
                {
                    // Linear search by exact string. The first equal NetLinkIP wins, so duplicate
                    // entries resolve to the lowest index.
                    for (int i = 0; i < m_model.gNetLinkConnectList.Length; i++ )
                    {
                        if (lstrSelectIP == m_model.gNetLinkConnectList[i].NetLinkIP) 
                        {
                            m_model.gSetDataDisplayIPIndex = i;
                            break;
                        }
                    }
                }

                // The model's set lists are loaded before Update_Set binds them, so the grids show
                // the lists as loaded for this connection.
                m_model.UpdateSet_FromIP(lstrSelectIP);
                Update_Set(lstrSelectIP);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Asks the model to fetch data for the selected connection and raises the refresh flag, so
        /// the next tick redraws it. The click is ignored while an earlier refresh is still
        /// pending.
        /// </summary>
        private void btnTestSnmp_Click(object sender, RoutedEventArgs e)
        {
            try
            { 
                string lstrSelectIP = "";
                // Unlike the combo handlers, this has no fallback: with nothing selected, ToString
                // on the null SelectedItem throws and the outer catch logs it.
                lstrSelectIP = IPDataList.SelectedItem.ToString();
                if (lstrSelectIP.Length > 0)
                {
                    if (!m_model.gDataDisplayRefreshFlag)
                    {
                        // Splits "host:port" into its parts: for "unit:443", Host_Port[0] is
                        // "unit" and Host_Port[1] is "443". Text without a colon gives a single
                        // part and is skipped by the check below.
                        string[] Host_Port = lstrSelectIP.Split(':');
                        if (Host_Port.Length >= 2)
                        {
                            m_model.UpdateData_FromIP(Host_Port[0], Host_Port[1]);
                            // Update_Data redraws from gDataDisplayIP, the text stored when the
                            // data combo selection changed, not from the host and port split here.
                            m_model.gDataDisplayRefreshFlag = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        private void btnSetSnmp_Click(object sender, RoutedEventArgs e)
        {
            try
            { 
                string lstrSelectIP = "";
                lstrSelectIP = IPSetList.SelectedItem.ToString();
                if (lstrSelectIP.Length > 0)
                { }
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Sends one edited controller setting. It reads the selected row of MCUSet, and only the
        /// parameters CNTRL1 and CNTRL2 are submitted; any other row does nothing. The target
        /// connection comes from the IPSetList selection.
        /// </summary>
        private void btnSetMCUSubmit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                // The as cast yields null when no row is selected. Reading Parameter from null
                // then throws, and the outer catch logs it.
                lselectParameterData = MCUSet.SelectedItem as ParameterData;
                // Values are read only when the grid selects whole rows. In any other selection
                // mode the three strings stay empty, and the length check below stops the submit.
                if (MCUSet.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                // Both the row index and the new value must be non-empty before anything is built
                // or sent.
                if ((lselectIndex.Length > 0) && (lselectValue.Length > 0))
                {
                    try
                    {
                        bool lSubmitFlag = false;
                        // A fresh NetLinkData carries only the one field that the switch below
                        // sets.
                        NetLinkData lNetLink_Data = new NetLinkData();
                        // Names are matched exactly, case included, against the row's Parameter
                        // text.
                        switch (lselectParameter)
                        {
                            case "CNTRL1":
                                lNetLink_Data.CNTRL1 = lselectValue;
                                lSubmitFlag = true;
                                break;
                            case "CNTRL2":
                                lNetLink_Data.CNTRL2 = lselectValue;
                                lSubmitFlag = true;
                                break;
                        }

                        if (lSubmitFlag)
                        {
                            string lstrSelectIP = "";
                            // The target connection is read from IPSetList at submit time,
                            // independent of the row chosen in MCUSet.
                            lstrSelectIP = IPSetList.SelectedItem.ToString();
                            if (lstrSelectIP.Length > 0)
                            {
                                SNMPSettings lNetLinkSetting = new SNMPSettings();
                                string[] Host_Port = lstrSelectIP.Split(':');
                                if (Host_Port.Length >= 2)
                                {
                                    // GetSNMPSetting_FromIP fills lNetLinkSetting through the ref
                                    // parameter for the given host and port. When it returns
                                    // false, nothing is sent and no message appears.
                                    if (m_model.GetSNMPSetting_FromIP(ref lNetLinkSetting, Host_Port[0], Host_Port[1]))
                                    {
                                        m_model.set_NetLink_Data(ref lNetLink_Data, lNetLinkSetting);
                                        // Shown once set_NetLink_Data returns without an
                                        // exception; this method reads no result from that call.
                                        MessageBox.Show("Submit Success!");
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from building or sending are shown to the user rather than
                        // logged.
                        MessageBox.Show("Click at Line Num : " + ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Routes a settings edit from a 1-based device slot to the right submit method. Slots 1 to
        /// FPXCount are FP devices and get index lSetIndex-1. Later slots are M8 devices and get
        /// their position after the FP ones, minus one. With FPXCount 2 and M8XCount 3, slot 2 goes
        /// to SubmitSet_FPX with 1 and slot 4 goes to SubmitSet_M8X with 1, while slot 6 exceeds
        /// both and nothing is sent. The method has no try block, so its callers catch its errors.
        /// </summary>
        public void SetDevX_Process(string lselectParameter, string lselectValue, string lselectIndex, int lSetIndex)
        {
            // Both strings come from the selected row. They are empty when no row values were
            // read, and in that case nothing is sent.
            if ((lselectIndex.Length > 0) && (lselectValue.Length > 0))
            {
                // -1 means neither the set combo box nor its refresh button resolved a connection,
                // so nothing is submitted.
                if (m_model.gSetDataDisplayIPIndex >= 0)
                {
                    // Slot s is an FP device when s is at most FPXCount.
                    if (m_model.gNetLinkConnectList[m_model.gSetDataDisplayIPIndex].FPXCount >= lSetIndex)
                    {
                        SubmitSet_FPX(lSetIndex - 1, lselectParameter, lselectValue);
                    }
                    else if (m_model.gNetLinkConnectList[m_model.gSetDataDisplayIPIndex].M8XCount >= (lSetIndex - m_model.gNetLinkConnectList[m_model.gSetDataDisplayIPIndex].FPXCount))
                    {
                        // Subtracting FPXCount turns the slot into a 1-based M8 position, and the
                        // extra 1 makes it 0-based.
                        SubmitSet_M8X(lSetIndex - m_model.gNetLinkConnectList[m_model.gSetDataDisplayIPIndex].FPXCount - 1, lselectParameter, lselectValue);
                    }
                }
            }
        }
        /// <summary>
        /// Submit handler for settings slot 1. It reads the selected row of Dev1Set and passes its
        /// parameter, value and index to SetDevX_Process. With FPXCount 1 the row goes to
        /// SubmitSet_FPX with index 0; with FPXCount 0 and M8XCount 2 it goes to SubmitSet_M8X with
        /// index 0.
        /// </summary>
        private void btnSetDev1Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 1;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                // With no row selected, the cast yields null and the property reads throw into the
                // catch below, which logs the error and sends nothing. Each slot handler that
                // follows behaves the same way.
                lselectParameterData = Dev1Set.SelectedItem as ParameterData;
                if (Dev1Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }
                
                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 2, read from Dev2Set. With FPXCount 1 and M8XCount 1, FPXCount is below 2 and
        /// M8XCount 1 covers 2 - 1, so the edit goes to SubmitSet_M8X with index 0.
        /// </summary>
        private void btnSetDev2Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 2;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev2Set.SelectedItem as ParameterData;
                if (Dev2Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 3, read from Dev3Set. With FPXCount 4 it goes to SubmitSet_FPX with index 2; with
        /// FPXCount 2 and M8XCount 0 neither test passes and nothing is sent.
        /// </summary>
        private void btnSetDev3Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 3;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev3Set.SelectedItem as ParameterData;
                if (Dev3Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 4, read from Dev4Set. With FPXCount 2 and M8XCount 2, 4 - 2 equals M8XCount, so
        /// SubmitSet_M8X receives index 1.
        /// </summary>
        private void btnSetDev4Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 4;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev4Set.SelectedItem as ParameterData;
                if (Dev4Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 5, read from Dev5Set. With FPXCount 3 and M8XCount 4, the M8 position is 5 - 3 = 2,
        /// so SubmitSet_M8X receives index 1.
        /// </summary>
        private void btnSetDev5Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 5;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev5Set.SelectedItem as ParameterData;
                if (Dev5Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 6, read from Dev6Set. With FPXCount 6, the edit reaches SubmitSet_FPX with index 5,
        /// the last FP device.
        /// </summary>
        private void btnSetDev6Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 6;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev6Set.SelectedItem as ParameterData;
                if (Dev6Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 7, read from Dev7Set. With FPXCount 5 and M8XCount 1, the M8 position 2 exceeds the
        /// single M8 device, so nothing is submitted.
        /// </summary>
        private void btnSetDev7Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 7;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev7Set.SelectedItem as ParameterData;
                if (Dev7Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 8, read from Dev8Set. With no FP devices and 8 M8 devices, SubmitSet_M8X receives
        /// index 7.
        /// </summary>
        private void btnSetDev8Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 8;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev8Set.SelectedItem as ParameterData;
                if (Dev8Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 9, read from Dev9Set. With FPXCount 1 and M8XCount 8, the M8 position is 8, so
        /// SubmitSet_M8X receives index 7.
        /// </summary>
        private void btnSetDev9Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 9;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev9Set.SelectedItem as ParameterData;
                if (Dev9Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 10, read from Dev10Set. With FPXCount 10 it is the last FP device, and
        /// SubmitSet_FPX receives index 9.
        /// </summary>
        private void btnSetDev10Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 10;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev10Set.SelectedItem as ParameterData;
                if (Dev10Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 11, read from Dev11Set. With FPXCount 8 and M8XCount 4, the M8 position is 3, so
        /// SubmitSet_M8X receives index 2.
        /// </summary>
        private void btnSetDev11Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 11;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev11Set.SelectedItem as ParameterData;
                if (Dev11Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 12, read from Dev12Set. With FPXCount 4 and M8XCount 8, the M8 position is 8,
        /// giving index 7.
        /// </summary>
        private void btnSetDev12Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 12;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev12Set.SelectedItem as ParameterData;
                if (Dev12Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 13, read from Dev13Set. With FPXCount 12 and M8XCount 1, the single M8 device sits
        /// here and receives index 0.
        /// </summary>
        private void btnSetDev13Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 13;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev13Set.SelectedItem as ParameterData;
                if (Dev13Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 14, read from Dev14Set. With FPXCount 16, the edit goes to SubmitSet_FPX with index
        /// 13.
        /// </summary>
        private void btnSetDev14Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 14;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev14Set.SelectedItem as ParameterData;
                if (Dev14Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 15, read from Dev15Set. With FPXCount 10 and M8XCount 4, the M8 position 5 is past
        /// the fourth device, so nothing is sent.
        /// </summary>
        private void btnSetDev15Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 15;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev15Set.SelectedItem as ParameterData;
                if (Dev15Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 16, read from Dev16Set. With FPXCount 8 and M8XCount 8, the M8 position is 8,
        /// giving SubmitSet_M8X index 7.
        /// </summary>
        private void btnSetDev16Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 16;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev16Set.SelectedItem as ParameterData;
                if (Dev16Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 17, read from Dev17Set. With FPXCount 9 and M8XCount 10, the M8 position is 8,
        /// giving index 7.
        /// </summary>
        private void btnSetDev17Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 17;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev17Set.SelectedItem as ParameterData;
                if (Dev17Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 18, read from Dev18Set. With FPXCount 18 it is the last FP device, and
        /// SubmitSet_FPX receives index 17.
        /// </summary>
        private void btnSetDev18Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 18;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev18Set.SelectedItem as ParameterData;
                if (Dev18Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 19, read from Dev19Set. With FPXCount 12 and M8XCount 12, the M8 position is 7,
        /// giving index 6.
        /// </summary>
        private void btnSetDev19Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 19;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev19Set.SelectedItem as ParameterData;
                if (Dev19Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 20, read from Dev20Set. With FPXCount 20 and no M8 devices, SubmitSet_FPX receives
        /// index 19.
        /// </summary>
        private void btnSetDev20Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 20;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev20Set.SelectedItem as ParameterData;
                if (Dev20Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 21, read from Dev21Set. With FPXCount 16 and M8XCount 8, the M8 position is 5,
        /// giving index 4.
        /// </summary>
        private void btnSetDev21Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 21;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev21Set.SelectedItem as ParameterData;
                if (Dev21Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 22, read from Dev22Set. With FPXCount 11 and M8XCount 11, the M8 position is 11,
        /// the last M8 device, giving index 10.
        /// </summary>
        private void btnSetDev22Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 22;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev22Set.SelectedItem as ParameterData;
                if (Dev22Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 23, read from Dev23Set. With FPXCount 20 and M8XCount 2, the M8 position 3 is past
        /// the second device, so nothing is sent.
        /// </summary>
        private void btnSetDev23Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 23;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev23Set.SelectedItem as ParameterData;
                if (Dev23Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Slot 24, the last slot the view has, read from Dev24Set. With FPXCount 12 and M8XCount
        /// 12, the M8 position is 12, giving SubmitSet_M8X index 11.
        /// </summary>
        private void btnSetDev24Submit_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                int lSetIndex = 24;
                ParameterData lselectParameterData;
                string lselectParameter = "";
                string lselectValue = "";
                string lselectIndex = "";

                lselectParameterData = Dev24Set.SelectedItem as ParameterData;
                if (Dev24Set.SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    lselectParameter = lselectParameterData.Parameter.ToString();
                    lselectValue = lselectParameterData.Value.ToString();
                    lselectIndex = lselectParameterData.Index.ToString();
                }

                SetDevX_Process(lselectParameter, lselectValue, lselectIndex, lSetIndex);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Builds an M8Data holding only the field named by the selected parameter and sends it for
        /// the M8 device at 0-based pindex on the connection chosen in IPSetList. Parameter names
        /// must equal the grid's labels exactly, units included. An unrecognised name sends nothing
        /// and shows nothing, and errors appear in a message box.
        /// </summary>
        private void SubmitSet_M8X(int pindex, string lselectParameter, string lselectValue)
        {
            try 
            { 
                bool lSubmitFlag = false;
                M8Data lM8_Data = new M8Data();

                // Fields for the whole M8 device are matched first. The two All Channel cases copy
                // one value into all eight channel slots.
                switch (lselectParameter)
                {
                    case "VoltageLowerLimitPercent (%)":
                        lM8_Data.VoltageLowerLimitPercent = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "VoltageUpperLimitPercent (%)":
                        lM8_Data.VoltageUpperLimitPercent = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "CurrentLowerLimitPercent (%)":
                        lM8_Data.CurrentLowerLimitPercent = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "CurrentUpperLimitPercent (%)":
                        lM8_Data.CurrentUpperLimitPercent = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "Measurement":
                        lM8_Data.Measurement = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "All Channel Enable":
                        // Writes indexes 0 to 7, so the Enable array on a new M8Data must hold at
                        // least eight entries or the write throws into the catch below; the Reset
                        // case below has the same requirement.
                        for (int i = 0; i < 8; i++)
                        {
                            lM8_Data.Enable[i] = lselectValue;
                        }
                        lSubmitFlag = true;
                        break;
                    case "All Channel Reset":
                        for (int i = 0; i < 8; i++)
                        {
                            lM8_Data.Reset[i] = lselectValue;
                        }
                        lSubmitFlag = true;
                        break;
                }

                // Per-channel names are tried only when no device-wide name matched. For each
                // channel 1 to 8 the loop builds twelve labels, such as "Channel 3 Enable", and
                // compares them in turn. The first match stores the value at the 0-based channel
                // index, and break leaves the loop, so "Channel 3 Enable" sets Enable[2].
                if (!lSubmitFlag)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        string lChannelTemp = "";
                        // Channel numbers are 1-based in the labels and 0-based in the arrays,
                        // hence i + 1 here and [i] in the assignments.
                        lChannelTemp = "Channel " + (i + 1) + " Description";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.Description[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }

                        lChannelTemp = "Channel " + (i + 1) + " CtlInputType";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.CtlInputType[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }

                        lChannelTemp = "Channel " + (i + 1) + " OutputLoadType";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.OutputLoadType[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }

                        lChannelTemp = "Channel " + (i + 1) + " UnlockOnFAIActivation";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.UnlockOnFAIActivation[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }

                        lChannelTemp = "Channel " + (i + 1) + " UnlockOnAcLoss";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.UnlockOnAcLoss[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }

                        lChannelTemp = "Channel " + (i + 1) + " EmailAlertOnFault";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.EmailAlertOnFault[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }

                        // The label includes its unit, so "Channel 1 VoltageLowerLimit (VDC)"
                        // matches while "Channel 1 VoltageLowerLimit" does not.
                        lChannelTemp = "Channel " + (i + 1) + " VoltageLowerLimit (VDC)";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.VoltageLowerLimit[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }

                        lChannelTemp = "Channel " + (i + 1) + " VoltageUpperLimit (VDC)";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.VoltageUpperLimit[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }

                        lChannelTemp = "Channel " + (i + 1) + " CurrentLowerLimit (Amp)";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.CurrentLowerLimit[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }

                        lChannelTemp = "Channel " + (i + 1) + " CurrentUpperLimit (Amp)";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.CurrentUpperLimit[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }

                        lChannelTemp = "Channel " + (i + 1) + " Enable";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.Enable[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }

                        lChannelTemp = "Channel " + (i + 1) + " Reset";
                        if (lselectParameter == lChannelTemp)
                        {
                            lM8_Data.Reset[i] = lselectValue;
                            lSubmitFlag = true;
                            break;
                        }
                    }
                }
                
                // The connection comes from the IPSetList selection at submit time, while pindex
                // came from gSetDataDisplayIPIndex. The set combo box and its refresh button set
                // both together.
                if (lSubmitFlag)
                {
                    string lstrSelectIP = "";
                    // With nothing selected this throws, and the message box below reports it.
                    lstrSelectIP = IPSetList.SelectedItem.ToString();
                    if (lstrSelectIP.Length > 0)
                    {
                        SNMPSettings lNetLinkSetting = new SNMPSettings();
                        string[] Host_Port = lstrSelectIP.Split(':');
                        if (Host_Port.Length >= 2)
                        {
                            if (m_model.GetSNMPSetting_FromIP(ref lNetLinkSetting, Host_Port[0], Host_Port[1]))
                            {
                                // set_M8x_Data receives the record with its one filled field, the
                                // device index and the resolved settings. The success message
                                // follows whenever the call returns without throwing.
                                m_model.set_M8x_Data(ref lM8_Data, pindex, lNetLinkSetting);
                                MessageBox.Show("Submit Success!");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions here are shown to the user, not written to the log.
                MessageBox.Show("Click at Line Num : " + ex.ToString());
            }
        }

        /// <summary>
        /// FP counterpart of SubmitSet_M8X: builds an FPData holding only the field named by the
        /// selected parameter and sends it for the FP device at 0-based pindex. There are no
        /// per-channel fields here, so only the ten labels in the switch are recognised, and any
        /// other name sends nothing.
        /// </summary>
        private void SubmitSet_FPX(int pindex, string lselectParameter, string lselectValue)
        {
            try 
            { 
                bool lSubmitFlag = false;
                FPData lFP_Data = new FPData();

                // Labels are matched exactly, units in parentheses included, as in "RatedCapacity
                // (A-Hour)". A grid label without the unit would fall through every case.
                switch (lselectParameter)
                {
                    case "RatedBatteryLife (Years)":
                        lFP_Data.RatedBatteryLife = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "RatedCapacity (A-Hour)":
                        lFP_Data.RatedCapacity = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "BatteryStatus":
                        lFP_Data.BatteryStatus = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "BatteryTestStatus":
                        lFP_Data.BatteryTestStatus = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "RequiredBatteryRuntime (Hours)":
                        lFP_Data.RequiredBatteryRuntime = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "BatteryScheduleTestDateTime":
                        lFP_Data.BatteryScheduleTestDateTime = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "RepeatTestInterval (Days)":
                        lFP_Data.RepeatTestInterval = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "ResetOutput":
                        lFP_Data.ResetOutput = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "BatteryFaultDetect":
                        lFP_Data.BatteryFaultDetect = lselectValue;
                        lSubmitFlag = true;
                        break;
                    case "OutputResetDelay (Seconds)":
                        lFP_Data.OutputResetDelay = lselectValue;
                        lSubmitFlag = true;
                        break;
                }

                // Resolves the connection the same way as the M8 path: split the IPSetList text
                // into host and port, fetch the settings, then send.
                if (lSubmitFlag)
                {
                    string lstrSelectIP = "";
                    lstrSelectIP = IPSetList.SelectedItem.ToString();
                    if (lstrSelectIP.Length > 0)
                    {
                        SNMPSettings lNetLinkSetting = new SNMPSettings();
                        string[] Host_Port = lstrSelectIP.Split(':');
                        if (Host_Port.Length >= 2)
                        {
                            if (m_model.GetSNMPSetting_FromIP(ref lNetLinkSetting, Host_Port[0], Host_Port[1]))
                            {
                                // The FP index is the slot number minus one, as computed by
                                // SetDevX_Process.
                                m_model.set_FPx_Data(ref lFP_Data, pindex, lNetLinkSetting);
                                MessageBox.Show("Submit Success!");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Click at Line Num : " + ex.ToString());
            }
        }
        
        /// <summary>
        /// Reloads the settings tab for the current IPSetList selection with the same steps as
        /// ComboBox_SetData_SelectionChanged: resolve the connection index, load the model's set
        /// lists, then redraw. This refreshes the tab without a change of selection.
        /// </summary>
        private void Button_SetData_Refresh_Click(object sender, RoutedEventArgs e)
        {
            try 
            { 
                string lstrSelectIP = "";
                try
                {
                    lstrSelectIP = IPSetList.SelectedItem.ToString(); ;
                }
                catch (Exception)
                {
                    lstrSelectIP = "";
                }

                // Reset to -1 first, so if the selected text no longer matches any connection,
                // device submits are ignored until a valid selection is made.
                m_model.gSetDataDisplayIPIndex = -1;
                if (lstrSelectIP.Length > 0)
                {
                    for (int i = 0; i < m_model.gNetLinkConnectList.Length; i++)
                    {
                        if (lstrSelectIP == m_model.gNetLinkConnectList[i].NetLinkIP)
                        {
                            m_model.gSetDataDisplayIPIndex = i;
                            break;
                        }
                    }
                }

                // Same order as in the selection handler: the model's lists are loaded first, then
                // the grids that show them are redrawn.
                m_model.UpdateSet_FromIP(lstrSelectIP);
                Update_Set(lstrSelectIP);
            }
            catch (Exception ex)
            {
                m_model.m_logger.TraceError(ex.ToString());
            }
        }
    }
}
