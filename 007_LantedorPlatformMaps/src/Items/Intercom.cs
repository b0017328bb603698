/*
 * Represents an intercom entity as a map item on its own layer, and saves it as an
 * MOContactIntercom map object. The layer Guid in the MapLayer attribute is the same one LayerId
 * returns. The supported types are given as an EntranceGroup entry that carries a one-byte value.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Maps.Items
{
	[MapLayer("{A2F2FB77-A7CA-4C7D-9734-1C7F68F50B32}", 16767, 2610)]
	[FeatureAvailability(new string[]
	{
		"FDA1549D-44C8-4120-B04F-3198538D242C",
		"AF1728B9-589C-4A7A-A16D-8EAB2C84BF76"
	})]
	public class Intercom : EntityMapItem
	{
		public override Guid LayerId => new Guid("{A2F2FB77-A7CA-4C7D-9734-1C7F68F50B32}");

		public override IList<EntityType> SupportedEntityTypes
		{
			get
			{
				EntityTypeCollection entityTypeCollection = new EntityTypeCollection();
				// A new collection is built on every read, holding EntranceGroup paired with a
				// one-byte array containing 2.
				entityTypeCollection.Add(EntityType.EntranceGroup, new byte[1]
				{
					2
				});
				return entityTypeCollection;
			}
		}

		public override Guid Type => EntityTypeId.ContactIntercom;

		static Intercom()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(Intercom), new FrameworkPropertyMetadata(typeof(Intercom)));
		}

		// The constructors only pass their argument to EntityMapItem; they do no work of their
		// own.
		public Intercom()
		{
		}

		public Intercom(Guid entityId)
			: base(entityId)
		{
		}

		public Intercom(MOContactIntercom moContactIntercom)
			: base(moContactIntercom)
		{
		}

		protected override IMapObject CreateMapObject()
		{
			return new MOContactIntercom();
		}
	}
}
