using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The event script VM with its internal commands, and the input dispatch to the screens.
public class ScriptInputTests
{
	// A compiled script: the 16-byte header ("MBS ", offset of the scene list), the code, and an
	// empty scene list.
	static EventScriptByteCode script(params object[] code)
	{
		List<byte> body = new List<byte>();
		foreach (object part in code) {
			if (part is ushort) { body.AddRange(System.BitConverter.GetBytes((ushort)part)); }
			else if (part is int) { body.AddRange(System.BitConverter.GetBytes((int)part)); }
			else { body.Add((byte)part); }
		}
		List<byte> file = new List<byte>(System.BitConverter.GetBytes(EventScriptFileHeader.ID));
		file.AddRange(System.BitConverter.GetBytes(16 + body.Count));
		file.AddRange(new byte[8]);
		file.AddRange(body);
		file.Add(0);
		// Left as the load callback leaves it: the file's bytes, little-endian, header checked.
		ByteArray bytes = new ByteArray();
		bytes.Set(file.ToArray());
		bytes.endian = "littleEndian";
		EventScriptByteCode byteCode = new EventScriptByteCode();
		_set(byteCode, "_byteArray", bytes);
		_set(byteCode, "_status", 2);
		typeof(EventScriptByteCode).GetMethod("_checkHedder", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(byteCode, null);
		return byteCode;
	}

	static void _set(object obj, string field, object value)
	{
		obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(obj, value);
	}

	const byte INT = 19, IREG = 21, ASSIGN = 0, COMMAND = 23, END = 26;

	[Fact]
	public void VmDispatchesInternalCommandsRegisteredWithUintCodes()
	{
		EventScriptVM.InitRegister();
		EventScriptVM vm = new EventScriptVM(new EventScriptVMStyle());
		EventScriptInternalCommand internalCommand = new EventScriptInternalCommand(vm);

		Assert.True(vm.boot(script(
			(ushort)101, (ushort)1, INT, 7, END,						// PAIRINGCALL(7);
			(ushort)300, (ushort)1, INT, 1, END,						// an unregistered command is skipped
			(ushort)0, IREG, (byte)1, COMMAND, (ushort)100, (ushort)0, ASSIGN, END,	// i1 = MYTEST(); (sleeps)
			(ushort)4)));												// exit

		// As EventScriptManager runs them each frame.
		for (int frame = 0; frame < 10 && !vm.isShutdown(); frame++) {
			vm.control();
			internalCommand.control();
		}

		Assert.True(vm.isShutdown());
		Assert.True(internalCommand.m_bPairingCallRequest);
		Assert.Equal(7, internalCommand.m_pairingCallValue);
		// MYTEST wakes the VM with its value, which the assignment stores.
		Assert.Equal(987654321, EventScriptVM.ReadIntgerRegister(1, null));
	}

	[Fact]
	public void TutorialOffSleepsUntilTheServerAnswers()
	{
		PlayerRun.fresh(() => {
			using (PlayerRun run = PlayerRun.home()) {
				EventScriptVM vm = new EventScriptVM(new EventScriptVMStyle());
				EventScriptInternalCommand internalCommand = new EventScriptInternalCommand(vm);
				vm.boot(script((ushort)0, IREG, (byte)1, COMMAND, (ushort)324, (ushort)0, ASSIGN, END, (ushort)4));	// i1 = SENDTUTORIALOFF(); exit
				// No frame runs, so no answer comes: the script sleeps on.
				for (int frame = 0; frame < 10; frame++) {
					vm.control();
					internalCommand.control();
				}
				Assert.False(vm.isShutdown());

				Assert.True(run.until(() => { vm.control(); internalCommand.control(); return vm.isShutdown(); }, 300));
				Assert.True(run.m_server.m_aPlayer.Single().m_bTutorialOff);
				run.assertNoException();
			}
		});
	}

	[Fact]
	public void ExternalCommandAnswersWhenNoInternalOneHasTheCode()
	{
		EventScriptVM.InitRegister();
		EventScriptVM vm = new EventScriptVM(new EventScriptVMStyle());
		ArrayList got = null;
		vm.registerExternalCommandCallBack((int)EventScriptVM.EXTERNAL_COMMAND.TIP_NEXT_PAGE, a => { got = a; return EventScriptReturnObject.CreateInteger(5); });
		vm.registerInternalCommandCallBack(200u, a => EventScriptReturnObject.CreateInteger(8));

		vm.boot(script(
			(ushort)0, IREG, (byte)2, COMMAND, (ushort)341, (ushort)2, INT, 3, END, INT, 4, END, ASSIGN, END,
			(ushort)0, IREG, (byte)3, COMMAND, (ushort)200, (ushort)0, ASSIGN, END,
			(ushort)4));
		vm.control();

		Assert.True(vm.isShutdown());
		Assert.Equal(new ArrayList { 3, 4 }, got);
		Assert.Equal(5, EventScriptVM.ReadIntgerRegister(2, null));
		Assert.Equal(8, EventScriptVM.ReadIntgerRegister(3, null));
	}

	static List<string> _calls = new List<string>();

	static InputManager.InputCallbackFunc handler(string name, bool bTake)
	{
		return e => { _calls.Add(name); return bTake; };
	}

	static void click(InputManager input)
	{
		EngineLoop.SetMouseButton(0, true, true, false);
		input.updateMouse(100, 100);
		EngineLoop.SetMouseButton(0, false, false, true);
		input.updateMouse(100, 100);
		EngineLoop.SetMouseButton(0, false, false, false);
	}

	[Fact]
	public void MouseClickGoesByTypeThenPriorityAndStopsAtTheTaker()
	{
		new MainDriver();
		try {
			clickOrder();
		} finally {
			// The driver made here has no timers: later tests must not find it.
			MainDriver.instance = null;
		}
	}

	static void clickOrder()
	{
		InputManager input = InputManager.getInstance();
		input.initialize(null);
		object low = new object(), high = new object(), dialog = new object(), taker = new object();
		input.addMouseCallback(low, InputManager.CBT_NORMAL, null, handler("low", false));
		input.addMouseCallback(high, InputManager.CBT_NORMAL, null, handler("high", false), null, null, 5);
		input.addMouseCallback(dialog, InputManager.CBT_YESNO_LOW, null, handler("dialog", false));

		_calls.Clear();
		click(input);
		Assert.Equal(new[] { "dialog", "high", "low" }, _calls);

		// A handler that takes the click stops the ones after it.
		input.addMouseCallback(taker, InputManager.CBT_NORMAL, null, handler("taker", true), null, null, 3);
		_calls.Clear();
		click(input);
		Assert.Equal(new[] { "dialog", "high", "taker" }, _calls);

		// A window that raises the type level shuts out the lower types; an up handler that takes
		// the release swallows the click.
		input.startTypeLevel(InputManager.CBT_YESNO_LOW);
		input.addMouseCallback(dialog, InputManager.CBT_YESNO_LOW, null, handler("dialog", false), handler("dialog up", true));
		_calls.Clear();
		click(input);
		Assert.Equal(new[] { "dialog up" }, _calls);

		input.endTypeLevel(InputManager.CBT_YESNO_LOW);
		input.delMouseCallback(dialog);
		input.delMouseCallback(taker);
		_calls.Clear();
		click(input);
		Assert.Equal(new[] { "high", "low" }, _calls);
	}
}
