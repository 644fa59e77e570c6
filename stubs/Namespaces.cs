// Stand-in for the host framework: namespaces the driver imports without using anything from them.
namespace CalroVex.InstrumentMercury.Interfaces { internal static class NamespaceMarker { } }
namespace CalroVex.InstrumentMercuryTypesTga.Interfaces { internal static class NamespaceMarker { } }
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.DataModel { internal static class NamespaceMarker { } }
namespace CalroVex.InstrumentSupport.Utility { internal static class NamespaceMarker { } }
namespace CalroVex.Prism.Utility { internal static class NamespaceMarker { } }
