/*
 * Subclasses the PrismUtility module type; its Initialize override does nothing.
 */
using CalroVex.PrismUtility;

namespace CalroVex.InstrumentMercuryTga
{
   internal class Module : CalroVex.PrismUtility.Module
	{
      public override void Initialize()
      {
      }
   }
}
