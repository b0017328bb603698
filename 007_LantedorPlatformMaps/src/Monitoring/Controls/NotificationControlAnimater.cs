/*
 * Drives a horizontal expand and collapse of one element through a ScaleTransform on its
 * LayoutTransform, so the surrounding layout shrinks with it. DisplayControl starts a 200 ms
 * expand to full width. StartTimer starts a one-second timer whose tick runs a 500 ms collapse
 * once the expand has finished. Flags keep repeated calls from restarting animations, and
 * SetIsControlAlwaysVisible(true) expands the element and blocks collapsing.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Lantedor.Platform.Maps.Monitoring.Controls
{
    public class NotificationControlAnimater
    {
        private FrameworkElement m_control;
        private readonly ScaleTransform m_scaleTransform;
        private bool m_isVisibilityAnimationStarted;
        private DispatcherTimer m_dispatcherTimer;
        private bool m_isTickerStopped;
        private bool m_isControlAlwaysVisible = false;
        private DoubleAnimation m_expandAnimation;
        private DoubleAnimation m_collapseAnimation;
        private bool m_canCollapse;
        private bool m_canExpand= true;

        public NotificationControlAnimater(FrameworkElement control)
        {
            m_control = control;
            // ScaleX 0 keeps the element at zero width until the first expand.
            m_scaleTransform = new ScaleTransform(0, 1, 0, 0.5);
            m_control.LayoutTransform = m_scaleTransform;

            m_expandAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(200),
                EasingFunction = new PowerEase { EasingMode = EasingMode.EaseInOut },
                To = 1
            };
            m_expandAnimation.Completed += OnExpandAnimationCompleted;

            m_collapseAnimation = new DoubleAnimation
            {
                Duration = TimeSpan.FromMilliseconds(500),
                EasingFunction = new PowerEase { EasingMode = EasingMode.EaseInOut },
                To = 0,               
            };

            m_collapseAnimation.Completed += OnCollapseAnimationCompleted;

            m_dispatcherTimer = new DispatcherTimer();
            m_dispatcherTimer.Tick += OnTick;
            m_dispatcherTimer.Interval = TimeSpan.FromMilliseconds(1000);
        }   

        public void SetIsControlAlwaysVisible(bool visible)
        {
            m_isControlAlwaysVisible = visible;
            if (m_isControlAlwaysVisible)
            {
                DisplayControl();
            }
        }

        public void DisplayControl()
        {
            // m_isVisibilityAnimationStarted stays true until StartTimer, so repeated mouse moves
            // start only one expand.
            if (!m_isVisibilityAnimationStarted && m_canExpand)
            {
                m_dispatcherTimer.Stop();
                m_isTickerStopped = true;
                // Collapse stays blocked until the expand animation completes.
                m_canCollapse = false;
                // Compose makes the new animation take its starting value from the animation
                // already running, so an expand during a collapse continues from the current
                // width.
                m_scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, m_expandAnimation, HandoffBehavior.Compose);
                m_isVisibilityAnimationStarted = true;
            }
        }

        public void StartTimer()
        {
            if (!m_isControlAlwaysVisible)
            {
                m_dispatcherTimer.Start();
                m_isTickerStopped = false;
                // Clearing the flag allows the next DisplayControl to expand again.
                m_isVisibilityAnimationStarted = false;
            }
        }

        private void OnCollapseAnimationCompleted(object sender, EventArgs e)
        {
            m_canExpand = true;
        }

        private void OnExpandAnimationCompleted(object sender, EventArgs e)
        {
            m_canCollapse = true;
        }

        private void OnTick(object sender, EventArgs eventArgs)
        {
            // The timer keeps ticking after collapsing, and setting m_isTickerStopped makes the
            // collapse run once per StartTimer. Example: if the mouse leaves after a finished
            // expand, the first tick about 1 s later starts the 500 ms collapse.
            if (!m_isTickerStopped && !m_isControlAlwaysVisible && m_canCollapse)
            {
                m_scaleTransform.BeginAnimation(ScaleTransform.ScaleXProperty, m_collapseAnimation, HandoffBehavior.Compose);
                m_isTickerStopped = true;
            }
        }
    }
}
