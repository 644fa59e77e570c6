// Stand-in for the host framework (CalroVex.InstrumentMercury.Nodes): the transducer node base.
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.InstrumentMercury.Constants;
using CalroVex.InstrumentMercury.DataModel;
using CalroVex.InstrumentSupport;

namespace CalroVex.InstrumentMercury.Nodes
{
    public abstract class MercuryTransducerNode : MercuryNode, IMercuryTransducer
    {
        private List<MercuryTareStatusItem> _tareItems;
        private int _tareCyclesRemaining;
        private MercuryTareStatusItem _currentSamplePanTaring;
        private TareSequenceStates _tareSequenceState;
        private WeightCalibrationStates _currentCalibrationState;

        protected MercuryTransducerNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.Transducer)
        {
        }

        public List<MercuryTareStatusItem> TareItems
        {
            get => _tareItems;
            protected set { _tareItems = value; RaisePropertyChanged(nameof(TareItems)); }
        }

        public int TareCyclesRemaining
        {
            get => _tareCyclesRemaining;
            protected set { _tareCyclesRemaining = value; RaisePropertyChanged(nameof(TareCyclesRemaining)); }
        }

        public MercuryTareStatusItem CurrentSamplePanTaring
        {
            get => _currentSamplePanTaring;
            protected set { _currentSamplePanTaring = value; RaisePropertyChanged(nameof(CurrentSamplePanTaring)); }
        }

        public TareSequenceStates TareSequenceState
        {
            get => _tareSequenceState;
            protected set { _tareSequenceState = value; RaisePropertyChanged(nameof(TareSequenceState)); }
        }

        public WeightCalibrationStates CurrentCalibrationState
        {
            get => _currentCalibrationState;
            set { _currentCalibrationState = value; RaisePropertyChanged(nameof(CurrentCalibrationState)); }
        }

        public abstract BalanceStates BalanceState { get; protected set; }

        /// <summary>Copies the item onto the tray location it names, adding the location when it is new.</summary>
        protected void UpdateTrayLocation(MercuryTareStatusItem item)
        {
            var local = TareItems.FirstOrDefault(x => x.TrayLocation == item.TrayLocation);
            if (local != null)
            {
                local.Set(item);
            }
            else
            {
                TareItems.Add(item);
            }
            RaisePropertyChanged(nameof(TareItems));
        }

        public abstract bool TareSinglePan(int location);
        public abstract bool ApplyTrayConfiguration(Action<bool> onCompletion = null);
        public abstract bool RefreshTareItems();
        public abstract bool StartTareCalibration(Action<bool> onCompletion = null);
        public abstract bool StopWeightCal();
    }
}
