/*
 * Feeds small JSON documents to Newtonsoft.Json, asking for the base product and update types of
 * both API versions, and asserts which concrete class comes back. Each case also checks that
 * ordinary properties are still filled once the converter has picked the class. A missing or
 * unrecognized discriminator must raise InvalidOperationException rather than yield null or a base
 * object. The last test serializes mixed lists and reads them back, checking that each element's
 * class and its class-specific fields survive.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;
using Xunit;

using V1 = TelroTo.Web.Model.Api.V1.Slaves;
using V2 = TelroTo.Web.Model.Api.V2.Slaves;

namespace UpdateService.Tests
{
    /// <summary>
    /// The polymorphic converters of the web model: the concrete class comes from the JSON's
    /// Type (V1, and V2 updates) or product Id (V2 products).
    /// </summary>
    public class JsonConverterTests
    {
        /// <summary>
        /// Type matching ignores case, as "securitycenter" shows, and a numeric string is accepted
        /// as well. "None" does not fail here; it maps to the unknown-product class.
        /// </summary>
        [Theory]
        [InlineData("SecurityCenter", typeof(V1.Products.SecurityCenter))]
        [InlineData("securitycenter", typeof(V1.Products.SecurityCenter))]
        [InlineData("300000", typeof(V1.Products.SecurityCenter))]
        [InlineData("Patroller", typeof(V1.Products.LantedorProduct))]
        [InlineData("Windows", typeof(V1.Products.Windows))]
        [InlineData("None", typeof(V1.Products.UnknownProduct))]
        public void V1ProductTypePicksTheClassListingIt(string type, Type expected)
        {
            // Doubled braces in the interpolated string are literal braces, so the text is a plain
            // JSON object with Type, Name and Version.
            var product = JsonConvert.DeserializeObject<V1.Products.Product>($"{{\"Type\":\"{type}\",\"Name\":\"n\",\"Version\":\"5.10\"}}");

            Assert.IsType(expected, product);
            Assert.Equal("n", product.Name);
            Assert.Equal("5.10", product.Version);
        }

        [Theory]
        [InlineData("{\"Name\":\"no type\"}")]
        [InlineData("{\"Type\":\"Toaster\"}")]
        public void V1ProductWithoutAKnownTypeIsRefused(string json)
        {
            // Both a document with no Type and one with an unknown Type throw, so callers never
            // receive an object of an undetermined class.
            Assert.Throws<InvalidOperationException>(() => JsonConvert.DeserializeObject<V1.Products.Product>(json));
        }

        [Theory]
        [InlineData("Windows", typeof(V1.Updates.WindowsUpdate))]
        [InlineData("SecurityCenterSr", typeof(V1.Updates.LantedorUpdate))]
        public void V1UpdateTypePicksTheClassListingIt(string type, Type expected)
        {
            // Id and FileSize are written as JSON numbers and must still land in the properties of
            // whichever subclass is chosen.
            var update = JsonConvert.DeserializeObject<V1.Updates.Update>($"{{\"Type\":\"{type}\",\"Id\":7,\"FileSize\":1024}}");

            Assert.IsType(expected, update);
            Assert.Equal(7, update.Id);
            Assert.Equal(1024, update.FileSize);
        }

        [Fact]
        public void V1UpdateOfATypeNoClassListsCannotBeBuilt()
        {
            // Update is abstract, so a type without a class (None) has nothing to instantiate.
            Assert.Throws<InvalidOperationException>(() => JsonConvert.DeserializeObject<V1.Updates.Update>("{\"Type\":\"None\"}"));
        }

        /// <summary>
        /// Upper- and lower-case GUIDs both match. A well-formed GUID that maps to no class falls
        /// back to the generic product class instead of failing.
        /// </summary>
        [Theory]
        [InlineData("4600F17C-9C6A-4DF0-B438-CD09CE5A6DE6", typeof(V2.Products.Windows))]
        [InlineData("e57d5c53-b716-4489-9675-3a6ed4769d0d", typeof(V2.Products.SecurityCenter))]
        [InlineData("C69E5FA7-3D32-4C20-ADC0-3848F7F9BB43", typeof(V2.Products.LantedorProduct))]
        [InlineData("11111111-2222-3333-4444-555555555555", typeof(V2.Products.GenericProduct))]
        public void V2ProductIdPicksTheClassListingItElseTheDefaultClass(string id, Type expected)
        {
            var product = JsonConvert.DeserializeObject<V2.Products.Product>($"{{\"Id\":\"{id}\",\"Name\":\"n\"}}");

            Assert.IsType(expected, product);
            // The Id keeps the exact casing of the input, since the assert compares strings
            // exactly.
            Assert.Equal(id, product.Id);
        }

        /// <summary>
        /// Three cases are refused: a missing Id, an Id that does not parse as a GUID, and the
        /// all-zero GUID.
        /// </summary>
        [Theory]
        [InlineData("{\"Name\":\"no id\"}")]
        [InlineData("{\"Id\":\"not a guid\"}")]
        [InlineData("{\"Id\":\"00000000-0000-0000-0000-000000000000\"}")]
        public void V2ProductWithoutAValidIdIsRefused(string json)
        {
            Assert.Throws<InvalidOperationException>(() => JsonConvert.DeserializeObject<V2.Products.Product>(json));
        }

        /// <summary>
        /// Two Type values, SecurityCenterSr and SecurityCenterCu, map to one class. In V1,
        /// SecurityCenterSr gives LantedorUpdate, so the two versions' mappings differ.
        /// </summary>
        [Theory]
        [InlineData("Plugin", typeof(V2.Updates.GenericUpdate))]
        [InlineData("Windows", typeof(V2.Updates.WindowsUpdate))]
        [InlineData("LantedorUpdateService", typeof(V2.Updates.LantedorUpdate))]
        [InlineData("SecurityCenterSr", typeof(V2.Updates.SecurityCenterUpdate))]
        [InlineData("SecurityCenterCu", typeof(V2.Updates.SecurityCenterUpdate))]
        public void V2UpdateTypePicksTheClassListingIt(string type, Type expected)
        {
            var update = JsonConvert.DeserializeObject<V2.Updates.Update>($"{{\"Type\":\"{type}\",\"Name\":\"u\"}}");

            Assert.IsType(expected, update);
            Assert.Equal("u", update.Name);
        }

        [Fact]
        public void V2UpdateOfAnUnknownTypeIsRefused()
        {
            // Unlike V2 products, V2 updates have no default class, so an unknown Type is refused.
            Assert.Throws<InvalidOperationException>(() => JsonConvert.DeserializeObject<V2.Updates.Update>("{\"Type\":\"Toaster\"}"));
        }

        [Fact]
        public void ProductsAndUpdatesSurviveARoundTrip()
        {
            // The random GUID of the third product matches no known product, so on reading it must
            // come back as GenericProduct through the default path.
            var products = new List<V2.Products.Product>
            {
                new V2.Products.SecurityCenter { Id = "E57D5C53-B716-4489-9675-3A6ED4769D0D", Name = "Security Center", InstalledFeatures = new[] { "Archiver" } },
                new V2.Products.Windows { Id = "4600F17C-9C6A-4DF0-B438-CD09CE5A6DE6", ReleaseId = "2004" },
                new V2.Products.GenericProduct { Id = Guid.NewGuid().ToString(), HiddenFromUI = true }
            };
            // Type is set explicitly on each V1 update because the reader picks the class from
            // that value alone.
            var updates = new List<V1.Updates.Update>
            {
                new V1.Updates.WindowsUpdate { Type = V1.Updates.UpdateType.Windows, Name = "KB1" },
                new V1.Updates.LantedorUpdate { Type = V1.Updates.UpdateType.Patroller, Version = "6.0" }
            };

            // Each list is serialized and then read back as a list of the base type, so every
            // element goes through the polymorphic converter.
            var readProducts = JsonConvert.DeserializeObject<List<V2.Products.Product>>(JsonConvert.SerializeObject(products));
            var readUpdates = JsonConvert.DeserializeObject<List<V1.Updates.Update>>(JsonConvert.SerializeObject(updates));

            // Comparing the sequences of runtime types checks both the class and the order of
            // every element.
            Assert.Equal(products.Select(p => p.GetType()), readProducts.Select(p => p.GetType()));
            Assert.Equal(new[] { "Archiver" }, ((V2.Products.SecurityCenter)readProducts[0]).InstalledFeatures);
            Assert.Equal("2004", ((V2.Products.Windows)readProducts[1]).ReleaseId);
            Assert.True(((V2.Products.GenericProduct)readProducts[2]).HiddenFromUI);
            Assert.Equal(updates.Select(u => u.GetType()), readUpdates.Select(u => u.GetType()));
            Assert.Equal("KB1", readUpdates[0].Name);
            Assert.Equal("6.0", readUpdates[1].Version);
        }
    }
}
