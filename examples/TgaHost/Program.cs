// The host's part: load the driver's module, create TGAInstrument on a SimulatedTga link, connect, read, run a procedure request.
using System;
using System.Linq;
using System.Reflection;
using CalroVex.InstrumentMercuryTga;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypes.Statuses;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.PCU;
using CalroVex.InstrumentSupport;
using CalroVex.Simulation;

// Loads the driver assembly by name, creates and initializes its single concrete Module type, then
// drives a TGAInstrument over a configured SimulatedTga link. The run connects, prints furnace,
// autosampler, pan, exotherm and transducer details, builds a ramp procedure, sends it and reads
// the initial procedure back from the cortex node, then disconnects. The exit code is 1 if
// connecting fails and 0 otherwise.
var driver = Assembly.Load("CalroVex.InstrumentMercuryTga");
// Single throws unless exactly one non-abstract type in the assembly derives from Module.
var moduleType = driver.GetTypes().Single(t => typeof(CalroVex.PrismUtility.Module).IsAssignableFrom(t) && !t.IsAbstract);
// nonPublic: true lets Activator use the type's parameterless constructor even when it is not
// public.
var module = (CalroVex.PrismUtility.Module)Activator.CreateInstance(moduleType, nonPublic: true);
module.Initialize();
Console.WriteLine($"Loaded module {moduleType.FullName}");

var tga = new SimulatedTga
{
    FurnaceType = TgaFurnaceTypes.UltraFast,
    AutoSamplerOption = TGAAutoSamplerOption.AutoLoad,
    PanPunchAvailable = true,
    ExothermDirection = MercuryExothermDirectionEnum.Up,
    FurnaceHours = 412.5f
};
var instrument = new TGAInstrument(tga);
((MercuryLog)instrument.Log).EchoToConsole = true;
// A failed connect returns exit code 1 before any node is cast or read.
if (!instrument.Connect())
{
    Console.WriteLine("Could not connect");
    return 1;
}

// These casts throw InvalidCastException if the instrument exposes other node types.
var pcu = (TGAPCUNode)instrument.PCU;
var transducer = (TGATransducerNode)instrument.Transducer;
Console.WriteLine($"Connected to {instrument.InstrumentTypeName}");
Console.WriteLine($"Furnace: {pcu.FurnaceType}, max {instrument.Limits.MaxTemperature} C, default GDM flow {instrument.GetDefaultGdmFlow()}");
Console.WriteLine($"Autosampler: {pcu.SelectedAutoSamplerOption}, {pcu.NumberTrayLocations} tray locations");
Console.WriteLine($"Pan types: {string.Join(", ", instrument.PanTypesList.Select(p => p.Name))}");
Console.WriteLine($"Exotherm direction: {((TGACortexNode)instrument.Cortex).ExothermDirection}");
Console.WriteLine($"Furnace hours: {transducer.Hours}, balance {transducer.BalanceState}");

// The maximum and then the minimum temperature limit are passed to the procedure builder.
var procedure = instrument.GetProcedureOfType(MercuryProcedureType.RampProcedure, instrument.Limits.MaxTemperature, instrument.Limits.MinTemperature);
Console.WriteLine($"Procedure {procedure.TemplateType}: segments {string.Join(", ", procedure.Select(s => s.GetType().Name))}; signals {string.Join(",", procedure.SignalSection)}");
var sent = instrument.SendCommand(procedure);
// If Cortex is not a TGACortexNode, loaded is null and the count below prints 0.
var loaded = instrument.Cortex is TGACortexNode cortex ? cortex.GetInitialProcedure() : null;
Console.WriteLine($"Sent to the instrument: {sent.Result}; read back {loaded?.Count() ?? 0} segment(s)");

instrument.Disconnect();
Console.WriteLine("Disconnected");
return 0;
