using System;
using Lantedor.Platform.Interfaces.DatastoreProxy.CustomEvents;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Items;
// ReSharper disable ClassNeverInstantiated.Global

namespace Lantedor.Platform.Maps.MapObjects
{

   /// <summary>
   /// Represents every custom event map object for use in federations.
   /// </summary>
   /// <seealso cref="Lantedor.Platform.Maps.MapObjects.MapObject" />
   public sealed class MOCustomEvent : MapObject
   {
      /// <summary>
      /// Gets the action.
      /// </summary>
      /// <value>The action.</value>
      public string Action { get; }

      /// <summary>
      /// Gets the action data.
      /// </summary>
      /// <value>The action data.</value>
      public string ActionData { get; }

      /// <summary>
      /// Gets the icon.
      /// </summary>
      /// <value>The icon.</value>
      public string Icon { get; }

      /// <summary>
      /// Gets a value indicating whether this instance is clusterable.
      /// </summary>
      public override bool IsClusterable => m_isClusterable;

      /// <summary>
      /// Gets the tile content.
      /// </summary>
      /// <value>The tile content.</value>
      public string TileContent { get; }

      /// <summary>
      /// Gets the tooltip.
      /// </summary>
      /// <value>The tooltip.</value>
      public string Tooltip { get; }

      /// <summary>
      /// Gets the type.
      /// </summary>
      /// <value>The type.</value>
      public override Guid Type { get; }
      private readonly bool m_isClusterable = true;
      private CustomEventPayload m_payload;

      #region Constructor

      /// <summary>
      /// Initializes a new instance of the <see cref="MOCustomEvent"/> class.
      /// </summary>
      /// <param name="payload"></param>
      internal MOCustomEvent(CustomEventPayload payload) 
      {
         // The payload must be non-null. Its id replaces the Guid made by the base constructor.
         // Owner is still unset here, so the setters send no updates.
         m_payload = payload;
         Id = payload.Id;
         Type = payload.Type;
         Latitude = payload.Latitude;
         Longitude = payload.Longitude;
         Icon = m_payload.Icon;
         TileContent = payload.TileContent;
         var behavior = m_payload.MapBehavior;
         if(behavior != null)
         {
            // Size is set to NaN only when a map behavior is present. NaN fails the tolerance test
            // in the setters, so these assignments leave both values at 0.
            RelativeHeight = Double.NaN;
            RelativeWidth = Double.NaN;
            Action = behavior.Action;
            ActionData = behavior.ActionData;
            m_isClusterable = behavior.IsClusterable;
            Tooltip = behavior.Tooltip;
            // A behavior without an image keeps the payload icon. A non-empty behavior image
            // replaces it. This early return comes after all the other fields have been set.
            if (string.IsNullOrEmpty(behavior.Image))
               return;
            Icon = behavior.Image;
         }
      }
      #endregion

      #region Public Member functions

      /// <summary>
      /// Creates the view.
      /// </summary>
      /// <returns>The <see cref="IMapObjectView"/>.</returns>
      /// <seealso cref="IMapObjectView"/>
      public override IMapObjectView CreateView()
      {
         return new CustomEvent(this);
      }
      #endregion
   }
}
