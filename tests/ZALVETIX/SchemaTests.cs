/*
 * Round-trips the generated schema types through XML and checks the element names and nesting that
 * the application's XPaths depend on. The tables, the pallet with its units, and the editor-only
 * elements are each serialized, queried with XPath in the "ns" namespace, and deserialized back.
 * The last two tests check that replies of another kind give null, and that a map with no items
 * still holds an empty list.
 */
using System.Collections.ObjectModel;
using RestSharp;
using System.Xml;
using Xunit;
using ZALVETIX.Rest.Serialization;
using ZALVETIX.Schema.EKB;
using ZALVETIX.Schema.OI;

namespace ZALVETIX.Tests.ZALVETIX
{
    public class SchemaTests
    {
        static XmlNamespaceManager Ns(XmlDocument doc)
        {
            var nsman = new XmlNamespaceManager(doc.NameTable);
            nsman.AddNamespace("ns", "http://new.webservice.namespace");
            return nsman;
        }

        /// <summary>
        /// Builds a one-row, one-cell table in which every level has tipo "None". The cell spans 2
        /// columns, and its text sits at the end of the chain flusso, componente, blocco_testo,
        /// paragrafo, elemento, testo, UNI.
        /// </summary>
        static tabella Table(string id, string text)
        {
            var testo = new TestoTipo { UNI = text };
            var bt = new blocco_testo { tipo = "None", paragrafo = new ObservableCollection<paragrafo> {
                new paragrafo { tipo = "None", elemento = new ObservableCollection<elemento> { new elemento { tipo = "None", Item = testo } } } } };
            var cell = new tabellaRigaCella { col_span = "2", row_span = "1",
                Item = new flusso { componente = new ObservableCollection<flussoComponente> { new flussoComponente { Item = bt } } } };
            return new tabella { id = id, tipo = "STANDARD", riga = new ObservableCollection<tabellaRiga> {
                new tabellaRiga { extra_stile_riga = "head", cella = new ObservableCollection<tabellaRigaCella> { cell } } } };
        }

        [Fact]
        public void TabellaRoundTripsWithTheElementNamesOfTheXPaths()
        {
            string xml = Table("T1", "kg").Serialize();
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            // Each step of this path is one level that Table builds, so a renamed element or
            // attribute would make the lookup return null.
            var uni = doc.SelectSingleNode("//ns:tabella[@id='T1']/ns:riga[@extra_stile_riga='head']/ns:cella[@col_span='2']/ns:flusso/ns:componente/ns:blocco_testo/ns:paragrafo/ns:elemento/ns:testo/ns:UNI", Ns(doc));
            Assert.Equal("kg", uni.InnerText);

            var back = tabella.Deserialize(xml);
            var cell = back.riga[0].cella[0];
            // After deserializing, the same chain is reached through typed properties, not through
            // the Item fields the objects were built with.
            Assert.Equal("kg", cell.flusso.componente[0].blocco_testo.paragrafo[0].elemento[0].testo.UNI);
        }

        [Fact]
        public void PalletRoundTripsAndKeepsUnitsAsRiferimentoOITipo()
        {
            var unit = new RiferimentoOITipo { id = "U1", versione = "1", tipo = "TABELLA", lang = "it",
                natura_OI = new natura_OI { Item = new flusso { componente = new ObservableCollection<flussoComponente> { new flussoComponente { Item = Table("T1", "m") } } } } };
            var ekb = new EKB_piatto { mandante = "M1", codice = "E1", campo_GL = new ObservableCollection<gruppo_logico> {
                new gruppo_logico { id = "G1", tipo = "Standard", versione = new ObservableCollection<versione> {
                    new versione { id = "1", contenuto = new ObservableCollection<contenuto> { new contenuto { riferimento_oi = unit } } } } } } };

            string xml = XmlSerialization.Default.Serialize(ekb);
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var nsman = Ns(doc);
            Assert.Equal("E1", doc.SelectSingleNode("//ns:EKB_piatto/ns:codice", nsman).InnerText);
            Assert.NotNull(doc.SelectSingleNode("//ns:EKB_piatto/ns:campo_GL/ns:gruppo_logico[@id='G1' and ns:versione/@id='1']", nsman));
            Assert.NotNull(doc.SelectSingleNode("//ns:gruppo_logico[@id='G1']/descendant::ns:contenuto/ns:riferimento_oi[ns:id='U1']/ns:natura_OI/ns:flusso/ns:componente/ns:tabella[@id='T1']", nsman));
            // The unit's lang property is written as the xml:lang attribute.
            Assert.NotNull(doc.SelectSingleNode("//ns:riferimento_oi[@xml:lang='it']", nsman));

            var back = (EKB_piatto)ZALRANEX.Utils.DeserializeObject(xml, typeof(EKB_piatto), "http://new.webservice.namespace");
            var backUnit = back.campo_GL[0].versione[0].contenuto[0].riferimento_oi;
            // The unit comes back as RiferimentoOITipo, the type it was built with.
            Assert.IsType<RiferimentoOITipo>(backUnit);
            Assert.Equal("m", backUnit.natura_OI.flusso.componente[0].tabella.riga[0].cella[0].flusso.componente[0].blocco_testo.paragrafo[0].elemento[0].testo.UNI);

            var unitDoc = new XmlDocument();
            unitDoc.LoadXml(XmlSerialization.Default.Serialize(backUnit));
            // Serialized alone, the unit's root element is named "riferimento_oi", the element
            // name it has inside the pallet.
            Assert.Equal("riferimento_oi", unitDoc.DocumentElement.LocalName);
        }

        [Fact]
        public void EditorElementsSurviveTheRoundTripOfASave()
        {
            const string ns = "http://new.webservice.namespace";
            // Holds a spaziatore and a box_ancorato, each inside its own componente, plus a
            // box_contenuto_atipico placed directly under flusso with a child element x; each of
            // the three must be written back after the round trip.
            string unit = "<riferimento_oi xmlns='" + ns + "'><id>U1</id><natura_OI><flusso>"
                + "<componente><spaziatore tipo='None'/></componente>"
                + "<componente><box_ancorato larghezza='50' altezza='40'/></componente>"
                + "<box_contenuto_atipico><x/></box_contenuto_atipico></flusso></natura_OI></riferimento_oi>";
            var back = (riferimento_oi)ZALRANEX.Utils.DeserializeObject(unit, typeof(riferimento_oi), ns);
            var doc = new XmlDocument();
            doc.LoadXml(XmlSerialization.Default.Serialize(back));
            var nsman = Ns(doc);
            Assert.NotNull(doc.SelectSingleNode("//ns:flusso/ns:componente/ns:spaziatore[@tipo='None']", nsman));
            Assert.NotNull(doc.SelectSingleNode("//ns:flusso/ns:componente/ns:box_ancorato[@larghezza='50' and @altezza='40']", nsman));
            Assert.NotNull(doc.SelectSingleNode("//ns:flusso/ns:box_contenuto_atipico/ns:x", nsman));

            string mapUnit = "<riferimento_oi xmlns='" + ns + "'><natura_OI><map><item key='k'><value>v</value></item></map></natura_OI></riferimento_oi>";
            var mapped = (riferimento_oi)ZALRANEX.Utils.DeserializeObject(mapUnit, typeof(riferimento_oi), ns);
            // When natura_OI holds a map instead of a flusso, Item is deserialized as the map
            // type.
            Assert.IsType<map>(mapped.natura_OI.Item);
        }

        [Fact]
        public void AReplyBodyOfAnotherKindGivesNoObject()
        {
            foreach (string body in new[] { "", "<html><body>502 Bad Gateway</body></html>",
                "<s:Envelope xmlns:s='http://schemas.xmlsoap.org/soap/envelope/'><s:Body><s:Fault/></s:Body></s:Envelope>" })
                Assert.Null(XmlSerialization.Default.Deserialize<Error>(new RestResponse { Content = body }));

            var code = XmlSerialization.Default.Deserialize<NextCodice>(new RestResponse { Content = "<NextCodice xmlns='http://new.webservice.namespace'><Codice>P0002</Codice></NextCodice>" });
            // A body whose root and namespace match NextCodice gives a typed object with its
            // Codice filled in.
            Assert.Equal("P0002", code.Codice);
        }

        [Fact]
        public void AMapReplyWithNoItemsHoldsAnEmptyList()
        {
            Assert.Empty(new map().item);
            // The item list is empty, not null, both on a map built in code and on one read from
            // an element with no items.
            Assert.Empty(XmlSerialization.Default.Deserialize<map>(new RestResponse { Content = "<map xmlns='http://new.webservice.namespace'/>" }).item);
        }
    }
}
