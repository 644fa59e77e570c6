/*
 * Holds TGA instrument settings, an auto-sampler flag and an integer Data, and raises
 * PropertyChanged from each setter. Binary read and write let the base class go first, then handle
 * the flag and the integer in matching order; Clone builds a new instance filled by CopyFrom.
 */
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentSupport;
using CalroVex.InstrumentMercuryTga.Properties;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTga
{
  public class TGAInstrumentSettings : InstrumentItemBase, IMercuryInstrumentSettings, INotifyPropertyChanged
  {
    public TGAInstrumentSettings()
    {
    }

    public bool AutoSamplerEnabled
    {
      get
      {
        return this._autoSamplerEnabled;
      }
      set
      {
        this._autoSamplerEnabled = value;
        this.OnPropertyChanged("AutoSamplerEnabled");
      }
    }

      public int Data
      {
          get
          {
              return _data;
          }
          set
          {
              _data = value;
              OnPropertyChanged("Data");
          }
      }

      /// <summary>
      /// These defaults apply to new instances, such as the replacement TGAInstrument creates when
      /// loading the settings file fails.
      /// </summary>
      private bool _autoSamplerEnabled = true;

      private int _data = 7;
    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
        base.ReadFromBinary(reader, instrumentVersion);
        // Assigns the fields directly, so loading raises no PropertyChanged; the read order must
        // match WriteToBinary: base data, then bool, then Int32.
        this._autoSamplerEnabled = reader.ReadBoolean();
        _data = reader.ReadInt32();
      }

    public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
    {
        base.WriteToBinary(writer, instrumentVersion);
        writer.Write(this.AutoSamplerEnabled);
      writer.Write(Data);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    [NotifyPropertyChangedInvocator]
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      // Copying the delegate first means a subscriber detaching between the check and the call
      // can't cause a null invocation.
      PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
      if (propertyChanged == null)
        return;
      propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    public override object Clone()
    {
      var tgaInstrumentSettings = new TGAInstrumentSettings();
      CheckParameter.ForMismatchedType(tgaInstrumentSettings, this);
      tgaInstrumentSettings.CopyFrom(this);
      return tgaInstrumentSettings;
    }
  }
}
