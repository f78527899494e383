/*
 * Runs the built-in commands of an event script VM. Each numeric command id gets a callback that
 * the VM calls with the command's arguments, plus an optional executor stored in a table under the
 * same id. A callback either returns a result at once, or puts the VM to sleep and records its id
 * in _activeCommand. In that case, control() (called repeatedly) runs the recorded executor each
 * time until the executor clears the id and wakes the VM. Some waits instead end from a window,
 * input, network or trailer callback that wakes the VM directly. Fields such as _aArg, the frame
 * counters and _bRecieve carry state from a callback to its executor, so only one polled wait is
 * tracked at a time.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;

/// <summary>
/// One instance is bound to one EventScriptVM for its whole life. To add a command, register a
/// callback under a new id. If the command waits by polling, also fill the _aInternalCommand slot
/// with the same id that the callback writes into _activeCommand.
/// </summary>
public class EventScriptInternalCommand
{
	/// <summary>
	/// Wires every command id twice: once into the VM's callback registry, and once into the local
	/// executor table. The order of the calls does not matter; only the id pairs do. A callback
	/// that sets _activeCommand to an id relies on the executor at that index being the one that
	/// finishes its wait.
	/// </summary>
	public EventScriptInternalCommand(EventScriptVM VM)
	{
		this._VM = VM;

		// The VM invokes this delegate with the command's argument list. A null return means no
		// immediate value; a created object is passed back to the script at once.
		this._VM.registerInternalCommandCallBack(100u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MYTEST));
		this._VM.registerInternalCommandCallBack(101u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_PAIRINGCALL));
		this._VM.registerInternalCommandCallBack(102u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EXECSCRIPT));
		this._VM.registerInternalCommandCallBack(103u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_WAIT));
		this._VM.registerInternalCommandCallBack(104u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_PROC));
		this._VM.registerInternalCommandCallBack(105u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ITEMGET));
		this._VM.registerInternalCommandCallBack(106u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_FADEIN));
		this._VM.registerInternalCommandCallBack(107u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_FADEOUT));
		this._VM.registerInternalCommandCallBack(109u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCLOAD));
		this._VM.registerInternalCommandCallBack(110u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCREADY));
		this._VM.registerInternalCommandCallBack(111u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCMAKE));
		this._VM.registerInternalCommandCallBack(112u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCDELETE));
		this._VM.registerInternalCommandCallBack(113u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCFADEIN));
		this._VM.registerInternalCommandCallBack(114u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCFADEOUT));
		this._VM.registerInternalCommandCallBack(115u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCMOVE));
		this._VM.registerInternalCommandCallBack(116u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCLABEL));
		this._VM.registerInternalCommandCallBack(117u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCMASK));
		this._VM.registerInternalCommandCallBack(118u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCUNMASK));
		this._VM.registerInternalCommandCallBack(120u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCWAIT));
		this._VM.registerInternalCommandCallBack(121u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCCOLOR));
		this._VM.registerInternalCommandCallBack(122u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCBUTTON));
		this._VM.registerInternalCommandCallBack(124u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_SEPLAY));
		this._VM.registerInternalCommandCallBack(125u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MEPLAYNORESUME));
		this._VM.registerInternalCommandCallBack(126u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_WAITME));
		this._VM.registerInternalCommandCallBack(127u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_BGMLOAD));
		this._VM.registerInternalCommandCallBack(128u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_BGMPLAY));
		this._VM.registerInternalCommandCallBack(129u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_BGMSTOP));
		this._VM.registerInternalCommandCallBack(131u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_BGMFADEOUT));
		this._VM.registerInternalCommandCallBack(130u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_BGMRESUME));
		this._VM.registerInternalCommandCallBack(132u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_SHAKE));
		this._VM.registerInternalCommandCallBack(119u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCDISP));
		this._VM.registerInternalCommandCallBack(150u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRMAKE));
		this._VM.registerInternalCommandCallBack(151u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRDELETE));
		this._VM.registerInternalCommandCallBack(152u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRSPOT));
		this._VM.registerInternalCommandCallBack(153u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRIN));
		this._VM.registerInternalCommandCallBack(154u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHROUT));
		this._VM.registerInternalCommandCallBack(155u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHROFSMOVE));
		this._VM.registerInternalCommandCallBack(156u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRUPTDATE));
		this._VM.registerInternalCommandCallBack(157u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRANIM));
		this._VM.registerInternalCommandCallBack(158u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRWAIT));
		this._VM.registerInternalCommandCallBack(159u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRSETPRM));
		this._VM.registerInternalCommandCallBack(160u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRMASK));
		this._VM.registerInternalCommandCallBack(161u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRMASK2));
		this._VM.registerInternalCommandCallBack(162u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MCFLIP));
		this._VM.registerInternalCommandCallBack(163u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRFLIP));
		this._VM.registerInternalCommandCallBack(164u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRAUTOADJUST));
		this._VM.registerInternalCommandCallBack(165u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRVISIBLE));
		this._VM.registerInternalCommandCallBack(166u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRFADEIN));
		this._VM.registerInternalCommandCallBack(167u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRFADEOUT));
		this._VM.registerInternalCommandCallBack(168u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRPOSITION));
		this._VM.registerInternalCommandCallBack(169u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRMOVE));
		this._VM.registerInternalCommandCallBack(170u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHREMO));

		this._VM.registerInternalCommandCallBack(133u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MESPRINT));
		this._VM.registerInternalCommandCallBack(134u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MESCLOSE));
		this._VM.registerInternalCommandCallBack(135u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MESALIGN));
		this._VM.registerInternalCommandCallBack(136u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_MESCLEAR));
		this._VM.registerInternalCommandCallBack(137u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_TELOPPRINT));
		this._VM.registerInternalCommandCallBack(138u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_TELOPCLOSE));

		this._VM.registerInternalCommandCallBack(139u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRLOAD));
		this._VM.registerInternalCommandCallBack(140u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRPRINT));
		this._VM.registerInternalCommandCallBack(141u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHRCLOSE));

		this._VM.registerInternalCommandCallBack(142u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_YESNOSELECT));
		this._VM.registerInternalCommandCallBack(143u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_YESNOSELECTPOS));
		this._VM.registerInternalCommandCallBack(144u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_YESNOSELECTEX));

		this._VM.registerInternalCommandCallBack(145u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_WAITCLICK));

		this._VM.registerInternalCommandCallBack(146u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CREATESELECTWINDOW));
		this._VM.registerInternalCommandCallBack(147u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ADDSELECTWINDOW));
		this._VM.registerInternalCommandCallBack(148u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EXECSELECTWINDOW));

		this._VM.registerInternalCommandCallBack(149u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_SETEVENTOFFTMP));

		this._VM.registerInternalCommandCallBack(171u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EQUESTACCEPTDISP));
		this._VM.registerInternalCommandCallBack(172u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EQUESTCLEARDISP));
		this._VM.registerInternalCommandCallBack(173u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EQUESTCONTINUEDISP));
		this._VM.registerInternalCommandCallBack(174u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EQUESTMESSAGE));
		this._VM.registerInternalCommandCallBack(175u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EQUESTDETAILTASK));
		this._VM.registerInternalCommandCallBack(176u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EQUESTVISIBLETITLE));
		this._VM.registerInternalCommandCallBack(177u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EQUESTVISIBLEITEM));
		this._VM.registerInternalCommandCallBack(178u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EQUESTSENDACCEPTPROTOCOL));
		this._VM.registerInternalCommandCallBack(179u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EQUESTGETSTATUS));
		this._VM.registerInternalCommandCallBack(180u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EQUESTFINISHDELIVERY));

		this._VM.registerInternalCommandCallBack(181u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_DQWSETVISIBLE));

		this._VM.registerInternalCommandCallBack(182u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_SETCURSORICONCLIENT));

		this._VM.registerInternalCommandCallBack(183u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_SETLOCALFLAG));
		this._VM.registerInternalCommandCallBack(184u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_GETLOCALFLAG));

		this._VM.registerInternalCommandCallBack(185u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ISREMOTEMONSTERINPARTY));
		this._VM.registerInternalCommandCallBack(188u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ISREMOTEMONSTERINCARAVAN));
		this._VM.registerInternalCommandCallBack(186u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ISSKYMONSTERINPARTY));
		this._VM.registerInternalCommandCallBack(189u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ISSKYMONSTERINCARAVAN));
		this._VM.registerInternalCommandCallBack(187u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ISHUGEMONSTERINPARTY));
		this._VM.registerInternalCommandCallBack(190u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ISHUGEMONSTERINCARAVAN));

		this._VM.registerInternalCommandCallBack(191u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_NEWTITLETASK));
		this._VM.registerInternalCommandCallBack(192u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ISSCRIPTBLOCK));
		this._VM.registerInternalCommandCallBack(323u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_EXECDONEINTROJS));
		this._VM.registerInternalCommandCallBack(324u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_SENDTUTORIALOFF));

		this._VM.registerInternalCommandCallBack(108u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_WHITEOUT));

		this._VM.registerInternalCommandCallBack(193u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ISHAVEITEM));
		this._VM.registerInternalCommandCallBack(194u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_GETITEMNUM));

		this._VM.registerInternalCommandCallBack(195u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CHANGECAMPICON));

		this._VM.registerInternalCommandCallBack(331u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_CREATEARRAY));
		this._VM.registerInternalCommandCallBack(332u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ARRAYLENGTH));
		this._VM.registerInternalCommandCallBack(333u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ARRAYINDEXOF));
		this._VM.registerInternalCommandCallBack(334u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ARRAYGET));

		this._VM.registerInternalCommandCallBack(330u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_GETFLAGDATA));

		this._VM.registerInternalCommandCallBack(401u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_RUNRESOURCEDL));
		this._VM.registerInternalCommandCallBack(196u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_OPENTUTORIALGUIDE));
		this._VM.registerInternalCommandCallBack(197u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_OPENINSTAYOUTPOP));

		this._VM.registerInternalCommandCallBack(337u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_GETGOLD));
		this._VM.registerInternalCommandCallBack(338u, new EventScriptVM.EventScriptCallback(this._commandCallBack_CMD_ADDGOLD));

		this._VM.registerInternalCommandCallBack(342u, new EventScriptVM.EventScriptCallback(this._commandCallback_CMD_CHECKPERIOD));

		this._VM.registerInternalCommandCallBack(343u, new EventScriptVM.EventScriptCallback(this._commandCallback_CMD_TRAILERMESSAGE));

		// Sized 402 so that the highest id used here, 401, is a valid index. Any id of 402 or more
		// stored in _activeCommand would make the indexing in control() throw. Slots that are
		// never assigned stay null, and control() skips them; for example, slot 139 is empty, and
		// CHRLOAD never enters a polled wait.
		this._aInternalCommand = new EventScriptInternalCommand.InternalFunc[402];
		this._aInternalCommand[100] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MYTEST);
		this._aInternalCommand[101] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_PAIRINGCALL);
		this._aInternalCommand[102] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EXECSCRIPT);
		this._aInternalCommand[103] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_WAIT);
		this._aInternalCommand[104] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_PROC);
		this._aInternalCommand[105] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ITEMGET);
		this._aInternalCommand[106] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_FADEIN);
		this._aInternalCommand[107] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_FADEOUT);
		this._aInternalCommand[109] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCLOAD);
		this._aInternalCommand[110] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCREADY);
		this._aInternalCommand[111] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCMAKE);
		this._aInternalCommand[112] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCDELETE);
		this._aInternalCommand[113] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCFADEIN);
		this._aInternalCommand[114] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCFADEOUT);
		this._aInternalCommand[115] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCMOVE);
		this._aInternalCommand[116] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCLABEL);
		this._aInternalCommand[117] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCMASK);
		this._aInternalCommand[118] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCUNMASK);
		this._aInternalCommand[120] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCWAIT);
		this._aInternalCommand[121] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCCOLOR);
		this._aInternalCommand[122] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCBUTTON);
		this._aInternalCommand[124] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_SEPLAY);
		this._aInternalCommand[125] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MEPLAYNORESUME);
		this._aInternalCommand[126] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_WAITME);
		this._aInternalCommand[127] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_BGMLOAD);
		this._aInternalCommand[128] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_BGMPLAY);
		this._aInternalCommand[129] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_BGMSTOP);
		this._aInternalCommand[131] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_BGMFADEOUT);
		this._aInternalCommand[130] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_BGMRESUME);
		this._aInternalCommand[132] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_SHAKE);
		this._aInternalCommand[119] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCDISP);

		this._aInternalCommand[133] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MESPRINT);
		this._aInternalCommand[134] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MESCLOSE);
		this._aInternalCommand[135] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MESALIGN);
		this._aInternalCommand[136] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MESCLEAR);
		this._aInternalCommand[137] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_TELOPPRINT);
		this._aInternalCommand[138] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_TELOPCLOSE);

		this._aInternalCommand[150] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRMAKE);
		this._aInternalCommand[151] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRDELETE);
		this._aInternalCommand[152] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRSPOT);
		this._aInternalCommand[153] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRIN);
		this._aInternalCommand[154] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHROUT);
		this._aInternalCommand[155] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHROFSMOVE);
		this._aInternalCommand[156] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRUPTDATE);
		this._aInternalCommand[157] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRANIM);
		this._aInternalCommand[158] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRWAIT);
		this._aInternalCommand[159] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRSETPRM);
		this._aInternalCommand[160] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRMASK);
		this._aInternalCommand[161] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRMASK2);
		this._aInternalCommand[162] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_MCFLIP);
		this._aInternalCommand[163] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRFLIP);
		this._aInternalCommand[164] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRAUTOADJUST);
		this._aInternalCommand[165] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRVISIBLE);
		this._aInternalCommand[166] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRFADEIN);
		this._aInternalCommand[167] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRFADEOUT);
		this._aInternalCommand[168] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRPOSITION);
		this._aInternalCommand[169] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRMOVE);
		this._aInternalCommand[169] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRMOVE);
		this._aInternalCommand[170] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHREMO);

		this._aInternalCommand[140] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRPRINT);
		this._aInternalCommand[141] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHRCLOSE);

		this._aInternalCommand[142] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_YESNOSELECT);
		this._aInternalCommand[143] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_YESNOSELECTPOS);
		this._aInternalCommand[144] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_YESNOSELECTEX);

		this._aInternalCommand[145] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_WAITCLICK);

		this._aInternalCommand[146] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CREATESELECTWINDOW);
		this._aInternalCommand[147] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ADDSELECTWINDOW);
		this._aInternalCommand[148] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EXECSELECTWINDOW);

		this._aInternalCommand[149] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_SETEVENTOFFTMP);

		this._aInternalCommand[171] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EQUESTACCEPTDISP);
		this._aInternalCommand[172] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EQUESTCLEARDISP);
		this._aInternalCommand[173] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EQUESTCONTINUEDISP);
		this._aInternalCommand[174] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EQUESTMESSAGE);
		this._aInternalCommand[175] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EQUESTDETAILTASK);
		this._aInternalCommand[176] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EQUESTVISIBLETITLE);
		this._aInternalCommand[177] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EQUESTVISIBLEITEM);
		this._aInternalCommand[178] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EQUESTSENDACCEPTPROTOCOL);
		this._aInternalCommand[179] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EQUESTGETSTATUS);
		this._aInternalCommand[180] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EQUESTFINISHDELIVERY);

		this._aInternalCommand[181] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_DQWSETVISIBLE);

		this._aInternalCommand[182] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_SETCURSORICONCLIENT);

		this._aInternalCommand[183] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_SETLOCALFLAG);
		this._aInternalCommand[184] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_GETLOCALFLAG);

		this._aInternalCommand[185] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ISREMOTEMONSTERINPARTY);
		this._aInternalCommand[188] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ISREMOTEMONSTERINCARAVAN);
		this._aInternalCommand[186] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ISSKYMONSTERINPARTY);
		this._aInternalCommand[189] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ISSKYMONSTERINCARAVAN);
		this._aInternalCommand[187] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ISHUGEMONSTERINPARTY);
		this._aInternalCommand[190] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ISHUGEMONSTERINCARAVAN);

		this._aInternalCommand[191] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_NEWTITLETASK);
		this._aInternalCommand[192] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ISSCRIPTBLOCK);
		this._aInternalCommand[323] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_EXECDONEINTROJS);
		this._aInternalCommand[324] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_SENDTUTORIALOFF);

		this._aInternalCommand[108] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_WHITEOUT);

		this._aInternalCommand[193] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ISHAVEITEM);
		this._aInternalCommand[194] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_GETITEMNUM);

		this._aInternalCommand[195] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHANGECAMPICON);

		this._aInternalCommand[331] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CREATEARRAY);
		this._aInternalCommand[332] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ARRAYLENGTH);
		this._aInternalCommand[333] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ARRAYINDEXOF);
		this._aInternalCommand[334] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ARRAYGET);

		this._aInternalCommand[330] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_GETFLAGDATA);

		this._aInternalCommand[401] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_RUNRESOURCEDL);
		this._aInternalCommand[196] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_OPENTUTORIALGUIDE);
		this._aInternalCommand[197] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_OPENINSTAYOUTPOP);

		this._aInternalCommand[337] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_GETGOLD);
		this._aInternalCommand[338] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_ADDGOLD);

		this._aInternalCommand[342] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_CHECKPERIOD);

		this._aInternalCommand[343] = new EventScriptInternalCommand.InternalFunc(this._commandExecute_CMD_TRAILERMESSAGE);

		// _DISABLE_COMMAND means no command is running.
		this._activeCommand = _DISABLE_COMMAND;
		// Pairing and process requests start cleared. Callers only see them through the read-only
		// m_ properties, and nothing in this class clears them again except reset().
		this._pairingCallValue = 0;
		this._bPairingCallRequest = false;
		this._processChangeValue = 0;
		this._bProcessChangeRequest = false;
		// _aArg only holds an argument list while a polled wait needs it. Executors that read it
		// assume their own callback stored it just before setting _activeCommand.
		this._aArg = null;
		this._equestMessageWnd = null;
		this._questDetailWindow = null;
		// Local flags are a Hashtable keyed by the boxed int id the script passes. reset() does
		// not touch it, so flags survive a reset and last as long as this object.
		this._oLocalFlag = new Hashtable();
		this._yesnoWindow = null;
		this._selectWindow = null;
		// Holds the esicArrayData lists made by CREATEARRAY. It is searched in insertion order by
		// _getArray.
		this._aArray = new ArrayList();
	}

	/// <summary>
	/// Frees only the tutorial guide and the trailer window. Both survive reset(), so an owner that
	/// is shutting down has to call this as well. The fields are nulled even when nothing was open,
	/// so calling it twice is harmless.
	/// </summary>
	public void release()
	{
		if (this._tutorialGuideWindow != null)
		{
			this._tutorialGuideWindow.release();
		}
		this._tutorialGuideWindow = null;

		if (this._trailer != null)
		{
			this._trailer.release();
		}
		this._trailer = null;
	}

	/// <summary>
	/// Returns the command layer to its idle state: no polled wait, no pairing or process request,
	/// no stored arguments and no script arrays. The yes/no and select windows are released here
	/// because control() would otherwise keep driving them. Local flags, the quest windows and the
	/// pop-in window are left as they are.
	/// </summary>
	public void reset()
	{
		// Hides the wait mark, since a command that showed it (MCLOAD, MCMAKE, CHRMAKE) may have
		// been cut off before a later command hid it.
		EventScriptManager.getInstance().hideWaitMark();
		this._activeCommand = _DISABLE_COMMAND;
		this._pairingCallValue = 0;
		this._bPairingCallRequest = false;
		this._processChangeValue = 0;
		this._bProcessChangeRequest = false;
		this._aArg = null;
		// A new list replaces the old one, so any esicArrayData objects still held elsewhere keep
		// their contents.
		this._aArray = new ArrayList();
		if (this._yesnoWindow != null)
		{
			this._yesnoWindow.release();
			this._yesnoWindow = null;
		}
		if (this._selectWindow != null)
		{
			this._selectWindow.release();
			this._selectWindow = null;
		}
	}

	/// <summary>
	/// Per-tick driver. It runs at most one executor, the one named by _activeCommand, and then
	/// updates any open yes/no or select window. Those two windows never set _activeCommand, so
	/// this is the only place their per-tick work happens.
	/// </summary>
	public void control()
	{
		// The -1 check must come first, since indexing the table with -1 would throw. The null
		// check lets ids without an executor pass silently.
		if (this._activeCommand != _DISABLE_COMMAND && this._aInternalCommand[this._activeCommand] != null)
		{
			EventScriptInternalCommand.InternalFunc internalFunc = this._aInternalCommand[this._activeCommand];
			// The bool an executor returns is ignored here. An executor ends its wait only by
			// resetting _activeCommand and calling wakeup.
			internalFunc();
		}
		if (this._yesnoWindow != null)
		{
			this._yesnoWindow.control();
		}
		if (this._selectWindow != null)
		{
			this._selectWindow.control();
		}
	}

	/// <summary>
	/// True-valued after a PAIRINGCALL until reset(). A later PAIRINGCALL overwrites
	/// m_pairingCallValue, so a reader that polls late sees only the most recent value.
	/// </summary>
	public int m_pairingCallValue
	{
		get
		{
			return this._pairingCallValue;
		}
	}

	public bool m_bPairingCallRequest
	{
		get
		{
			return this._bPairingCallRequest;
		}
	}

	/// <summary>
	/// Set by PROC together with m_bProcessChangeRequest. The same latest-value-wins rule applies
	/// as for the pairing request.
	/// </summary>
	public int m_processChangeValue
	{
		get
		{
			return this._processChangeValue;
		}
	}

	public bool m_bProcessChangeRequest
	{
		get
		{
			return this._bProcessChangeRequest;
		}
	}

	/// <summary>
	/// Test command: it sleeps, and on the next control() tick its executor wakes the VM with the
	/// fixed integer 987654321. This lets a script check that the sleep/poll/wakeup round trip
	/// works.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MYTEST(ArrayList aArg)
	{
		this._activeCommand = 100;
		this._VM.sleep();
		return null;
	}

	/// <summary>
	/// Clears the wait before waking, so the next control() call finds nothing active. The script
	/// receives the integer as the command's result.
	/// </summary>
	private bool _commandExecute_CMD_MYTEST()
	{
		this._activeCommand = _DISABLE_COMMAND;
		this._VM.wakeup(EventScriptReturnObject.CreateInteger(987654321));
		return false;
	}

	/// <summary>
	/// Records the first argument as a request value without waiting. The script continues at once;
	/// reading and acting on the request is left to whoever polls m_bPairingCallRequest.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_PAIRINGCALL(ArrayList aArg)
	{
		int num = AScomp.toInt(aArg[0]);
		this._pairingCallValue = num;
		this._bPairingCallRequest = true;
		return null;
	}

	private bool _commandExecute_CMD_PAIRINGCALL()
	{
		return false;
	}

	/// <summary>
	/// Queues the script id given as the first argument with EventScriptManager. Nothing runs here,
	/// and the current script is not paused.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EXECSCRIPT(ArrayList aArg)
	{
		EventScriptManager.getInstance().addNextRunScript(AScomp.toUint(aArg[0]));
		return null;
	}

	private bool _commandExecute_CMD_EXECSCRIPT()
	{
		return false;
	}

	/// <summary>
	/// Frame wait. The script's count is converted with ASutil.Calc15FrameRateTo, and the elapsed
	/// counter starts at zero before the VM sleeps under id 103.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_WAIT(ArrayList aArg)
	{
		this._waitFrameValue = ASutil.Calc15FrameRateTo(AScomp.toInt(aArg[0]));
		this._waitFrameCount = 0;
		this._activeCommand = 103;
		this._VM.sleep();
		return null;
	}

	/// <summary>
	/// Adds the frames reported by ASutil.GetProgressFrame on each tick. For example, with a
	/// converted target of 6 and a progress of 2 per tick, the counter reads 2, 4, 6 and the VM
	/// wakes on the third tick. A target of 0 wakes on the first tick.
	/// </summary>
	private bool _commandExecute_CMD_WAIT()
	{
		this._waitFrameCount += ASutil.GetProgressFrame();
		if (this._waitFrameCount >= this._waitFrameValue)
		{
			// Both counters are zeroed because EQUESTMESSAGE reuses _waitFrameValue and
			// _waitFrameCount for its own timing.
			this._waitFrameValue = 0;
			this._waitFrameCount = 0;
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return true;
	}

	/// <summary>
	/// Stores the first argument as a process change value and raises the request flag. The script
	/// does not wait for it to be handled.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_PROC(ArrayList aArg)
	{
		this._processChangeValue = AScomp.toInt(aArg[0]);
		this._bProcessChangeRequest = true;
		return null;
	}

	private bool _commandExecute_CMD_PROC()
	{
		return false;
	}

	/// <summary>
	/// Despite its name, this returns how many of the item the user holds and changes nothing. The
	/// item id is mapped to its category and id through ItemSpec, and the inventory is looked up
	/// with that pair.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_ITEMGET(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		ItemSpec specFromId = ItemSpec.getSpecFromId(id);
		ProfileItemInventory profileItemInventory = ProfileSystem.m_profileUser.getProfileItemInventory(specFromId.m_category, specFromId.m_id, false);
		int value = 0;
		// When no inventory entry exists, the result is 0 rather than null, so scripts can always
		// compare it numerically.
		if (profileItemInventory != null)
		{
			value = profileItemInventory.m_num;
		}
		EventScriptReturnObject result = EventScriptReturnObject.CreateInteger(value);
		return result;
	}

	private bool _commandExecute_CMD_ITEMGET()
	{
		return false;
	}

	/// <summary>
	/// Starts a screen fade-in of the given frame count and sleeps under id 106 until the fade
	/// reports it has stopped. The wait mark is hidden first so it does not show during the fade.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_FADEIN(ArrayList aArg)
	{
		int frame = AScomp.toInt(aArg[0]);
		EventScriptManager.getInstance().hideWaitMark();
		ProcessMain.getInstance().fadeIn(frame);
		this._activeCommand = 106;
		this._VM.sleep();
		return null;
	}

	/// <summary>
	/// Polls ProcessMain's fade state each tick. The VM resumes with no value on the first tick
	/// where isFadeStop() is true.
	/// </summary>
	private bool _commandExecute_CMD_FADEIN()
	{
		if (ProcessMain.getInstance().isFadeStop())
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return true;
	}

	/// <summary>
	/// Fades the screen out to black over the given frames and sleeps under id 107. The same
	/// executor slot is also used by WHITEOUT.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_FADEOUT(ArrayList aArg)
	{
		int frame = AScomp.toInt(aArg[0]);
		ProcessMain.getInstance().fadeOut(frame, Fade.FadeType.Black, null);
		this._activeCommand = 107;
		this._VM.sleep();
		return null;
	}

	/// <summary>
	/// Shared by FADEOUT and WHITEOUT. Both put 107 into _activeCommand and only need isFadeStop()
	/// to become true, whatever colour the fade used.
	/// </summary>
	private bool _commandExecute_CMD_FADEOUT()
	{
		if (ProcessMain.getInstance().isFadeStop())
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return true;
	}

	/// <summary>
	/// Starts loading a clip resource by name and also triggers the adventure system's resource
	/// file load. It does not wait; MCREADY is the command that blocks until loading is done.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCLOAD(ArrayList aArg)
	{
		string name = AScomp.toString(aArg[0]);
		// The wait mark stays visible after this returns. It is hidden later by commands such as
		// FADEIN, MCFADEIN, MCLABEL, BGMPLAY, CHRIN, MESPRINT or CHRPRINT.
		EventScriptManager.getInstance().showWaitMark();
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			clipManager.loadResource(name);
		}
		// Runs even when there is no clip manager, so character resources still load in that case.
		EventScriptManager.getInstance().m_advSysManager.loadResourceFiles();
		return null;
	}

	private bool _commandExecute_CMD_MCLOAD()
	{
		return false;
	}

	/// <summary>
	/// Blocks the script until the background clip resource has loaded. It takes no arguments.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCREADY(ArrayList aArg)
	{
		this._activeCommand = 110;
		this._VM.sleep();
		return null;
	}

	private bool _commandExecute_CMD_MCREADY()
	{
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		// Readiness is judged only by the single background swf named here. Other clips requested
		// through MCLOAD are not checked, and with no clip manager the wait never ends.
		if (clipManager != null && clipManager.isLoadedResource("Event/EventMc/EventMc_Bg.swf"))
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return true;
	}

	/// <summary>
	/// Creates a clip from a resource name and clip name, at a position, layer and display flag. It
	/// returns the new clip id to the script, or -1 when there is no clip manager.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCMAKE(ArrayList aArg)
	{
		EventScriptManager.getInstance().showWaitMark();
		string name = AScomp.toString(aArg[0]);
		string clipname = AScomp.toString(aArg[1]);
		int posx = AScomp.toInt(aArg[2]);
		int posy = AScomp.toInt(aArg[3]);
		int layer = AScomp.toInt(aArg[4]);
		int dispflag = AScomp.toInt(aArg[5]);
		int value;
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			value = clipManager.makeClip(name, clipname, posx, posy, layer, dispflag);
		}
		else
		{
			// -1 marks failure, so scripts can test for it before passing the id to other MC
			// commands.
			value = -1;
		}
		EventScriptReturnObject result = EventScriptReturnObject.CreateInteger(value);
		return result;
	}

	private bool _commandExecute_CMD_MCMAKE()
	{
		return false;
	}

	/// <summary>
	/// Removes the clip with the given id. With no clip manager it does nothing.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCDELETE(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			clipManager.deleteClip(id);
		}
		return null;
	}

	private bool _commandExecute_CMD_MCDELETE()
	{
		return false;
	}

	/// <summary>
	/// Starts fading a clip in over the given frames. The script waits only if the second argument
	/// is positive. The arguments are kept in _aArg because the executor needs the clip id again on
	/// every tick.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCFADEIN(ArrayList aArg)
	{
		this._aArg = aArg;
		int id = AScomp.toInt(aArg[0]);
		int num = AScomp.toInt(aArg[1]);
		int frame = AScomp.toInt(aArg[2]);
		EventScriptManager.getInstance().hideWaitMark();
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			// Fade mode 0 is used for fade-in, and MCFADEOUT passes 1 for the opposite direction.
			clipManager.fadeClip(id, 0, frame);
			// A zero or negative wait flag lets the fade run in the background while the script
			// continues. The same happens when there is no clip manager, since then no sleep
			// occurs.
			if (num > 0)
			{
				this._activeCommand = 113;
				this._VM.sleep();
			}
		}
		return null;
	}

	/// <summary>
	/// Re-reads the clip id from the stored arguments on each tick and resumes the VM once
	/// isFadedClip reports the fade finished.
	/// </summary>
	private bool _commandExecute_CMD_MCFADEIN()
	{
		int id = AScomp.toInt(this._aArg[0]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null && clipManager.isFadedClip(id))
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return true;
	}

	/// <summary>
	/// Mirror of MCFADEIN using fade mode 1. The arguments are the same: clip id, wait flag and
	/// frame count.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCFADEOUT(ArrayList aArg)
	{
		this._aArg = aArg;
		int id = AScomp.toInt(aArg[0]);
		int num = AScomp.toInt(aArg[1]);
		int frame = AScomp.toInt(aArg[2]);
		EventScriptManager.getInstance().hideWaitMark();
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			clipManager.fadeClip(id, 1, frame);
			if (num > 0)
			{
				// The wait is recorded under id 113, so control() polls the MCFADEIN executor.
				// That executor checks the same isFadedClip condition on the same stored id.
				this._activeCommand = 113;
				this._VM.sleep();
			}
		}
		return null;
	}

	private bool _commandExecute_CMD_MCFADEOUT()
	{
		int id = AScomp.toInt(this._aArg[0]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null && clipManager.isFadedClip(id))
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return true;
	}

	/// <summary>
	/// Moves a clip to a target position over a number of frames with a smoothing mode. When the
	/// sixth argument is positive, the script waits under id 115 until the move completes.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCMOVE(ArrayList aArg)
	{
		this._aArg = aArg;
		int id = AScomp.toInt(aArg[0]);
		int num = AScomp.toInt(aArg[1]);
		int num2 = AScomp.toInt(aArg[2]);
		int frame = AScomp.toInt(aArg[3]);
		int smooth = AScomp.toInt(aArg[4]);
		int num3 = AScomp.toInt(aArg[5]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			// The second and third arguments are the target x and y, passed through unchanged with
			// the frame count and smoothing value.
			clipManager.moveClip(id, num, num2, frame, smooth);
			if (num3 > 0)
			{
				this._activeCommand = 115;
				this._VM.sleep();
			}
		}
		return null;
	}

	/// <summary>
	/// Polls isMovedClip for the clip id kept in _aArg and resumes the VM once it reports done.
	/// </summary>
	private bool _commandExecute_CMD_MCMOVE()
	{
		int id = AScomp.toInt(this._aArg[0]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null && clipManager.isMovedClip(id))
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return true;
	}

	/// <summary>
	/// Sets a clip's label with an extra integer argument and hides the wait mark. The script does
	/// not wait for anything.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCLABEL(ArrayList aArg)
	{
		EventScriptManager.getInstance().hideWaitMark();
		int id = AScomp.toInt(aArg[0]);
		string text = AScomp.toString(aArg[1]);
		int arg = AScomp.toInt(aArg[2]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			clipManager.setClipLabel(id, text, arg);
		}
		return null;
	}

	private bool _commandExecute_CMD_MCLABEL()
	{
		return false;
	}

	/// <summary>
	/// Applies the clip given by the second argument as a mask on the clip given by the first. With
	/// no clip manager it is a no-op.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCMASK(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int mask_id = AScomp.toInt(aArg[1]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			clipManager.setClipMask(id, mask_id);
		}
		return null;
	}

	private bool _commandExecute_CMD_MCMASK()
	{
		return false;
	}

	/// <summary>
	/// Removes the mask from the given clip.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCUNMASK(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			clipManager.deleteClipMask(id);
		}
		return null;
	}

	private bool _commandExecute_CMD_MCUNMASK()
	{
		return false;
	}

	/// <summary>
	/// Waits until a clip reaches an end condition. All three arguments (clip id, label and a name
	/// string) are stored for the executor to read.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCWAIT(ArrayList aArg)
	{
		this._aArg = aArg;
		this._activeCommand = 120;
		this._VM.sleep();
		return null;
	}

	/// <summary>
	/// Passes the stored id, label and name to isEndClip on each tick. The VM stays asleep for as
	/// long as the check returns false, and for good if there is no clip manager.
	/// </summary>
	private bool _commandExecute_CMD_MCWAIT()
	{
		int id = AScomp.toInt(this._aArg[0]);
		string label = AScomp.toString(this._aArg[1]);
		string cb2name = AScomp.toString(this._aArg[2]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null && clipManager.isEndClip(id, label, cb2name))
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return true;
	}

	/// <summary>
	/// Tweens a clip's colour to the given red, green, blue and alpha values over a frame count. It
	/// does not wait.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCCOLOR(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int rval = AScomp.toInt(aArg[1]);
		int gval = AScomp.toInt(aArg[2]);
		int bval = AScomp.toInt(aArg[3]);
		int aval = AScomp.toInt(aArg[4]);
		int frame = AScomp.toInt(aArg[5]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			clipManager.setClipColor(id, rval, gval, bval, aval, frame);
		}
		return null;
	}

	private bool _commandExecute_CMD_MCCOLOR()
	{
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_MCBUTTON(ArrayList aArg)
	{
		return null;
	}

	private bool _commandExecute_CMD_MCBUTTON()
	{
		return false;
	}

	/// <summary>
	/// Plays a sound effect by id at volume 1 through the sound manager's SE/ME path. The script
	/// continues at once.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_SEPLAY(ArrayList aArg)
	{
		int p_id = AScomp.toInt(aArg[0]);
		AsSoundManager.getInstance().playSeMe(p_id, 1f);
		return null;
	}

	private bool _commandExecute_CMD_SEPLAY()
	{
		return false;
	}

	/// <summary>
	/// Starts an ME by id with two flags set to true. Use WAITME to block until it ends.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MEPLAYNORESUME(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		AsSoundManager.getInstance().playMe(id, 1f, true, true);
		return null;
	}

	private bool _commandExecute_CMD_MEPLAYNORESUME()
	{
		return false;
	}

	/// <summary>
	/// Sleeps under id 126 until the sound manager reports that no ME is playing. If none is
	/// playing, the VM wakes on the next tick.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_WAITME(ArrayList aArg)
	{
		this._VM.sleep();
		this._activeCommand = 126;
		return null;
	}

	/// <summary>
	/// The wake comes before clearing _activeCommand here. Either order works, because control()
	/// does not re-read the id in the same tick.
	/// </summary>
	private bool _commandExecute_CMD_WAITME()
	{
		if (!AsSoundManager.getInstance().isPlayMe())
		{
			this._VM.wakeup(null);
			this._activeCommand = _DISABLE_COMMAND;
		}
		return true;
	}

	/// <summary>
	/// Asks the sound manager to load BGM resources for the given id ahead of BGMPLAY. It does not
	/// wait.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_BGMLOAD(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		AsSoundManager.getInstance().loadBgmResource(id);
		return null;
	}

	private bool _commandExecute_CMD_BGMLOAD()
	{
		return false;
	}

	/// <summary>
	/// Starts the given BGM and hides the wait mark.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_BGMPLAY(ArrayList aArg)
	{
		int p_id = AScomp.toInt(aArg[0]);
		AsSoundManager.getInstance().playBgm(p_id, 1000);
		EventScriptManager.getInstance().hideWaitMark();
		return null;
	}

	private bool _commandExecute_CMD_BGMPLAY()
	{
		return false;
	}

	/// <summary>
	/// Starts a screen shake with an amplitude and mode. When the third argument is positive, the
	/// script waits under id 132 until the shake ends.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_SHAKE(ArrayList aArg)
	{
		int iAmp = AScomp.toInt(aArg[0]);
		int mode = AScomp.toInt(aArg[1]);
		int num = AScomp.toInt(aArg[2]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			clipManager.startShake(iAmp, mode);
			if (num > 0)
			{
				this._activeCommand = 132;
				this._VM.sleep();
			}
		}
		return null;
	}

	/// <summary>
	/// Polls isEndedShake each tick. A shake that is never started (no clip manager) never sleeps,
	/// because the sleep is inside the same null check.
	/// </summary>
	private bool _commandExecute_CMD_SHAKE()
	{
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null && clipManager.isEndedShake())
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return true;
	}

	/// <summary>
	/// Sets a clip's display flag, for example showing or hiding it, without waiting.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCDISP(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int flag = AScomp.toInt(aArg[1]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			clipManager.setClipDisp(id, flag);
		}
		return null;
	}

	private bool _commandExecute_CMD_MCDISP()
	{
		return false;
	}

	/// <summary>
	/// Stops the current BGM immediately.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_BGMSTOP(ArrayList aArg)
	{
		AsSoundManager.getInstance().stopBgm();
		return null;
	}

	private bool _commandExecute_CMD_BGMSTOP()
	{
		return false;
	}

	/// <summary>
	/// Resumes BGM by id with 0 and false as the other arguments. It does not wait.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_BGMRESUME(ArrayList aArg)
	{
		int p_id = AScomp.toInt(aArg[0]);
		AsSoundManager.getInstance().resumeBgm(p_id, 0, false);
		return null;
	}

	private bool _commandExecute_CMD_BGMRESUME()
	{
		return false;
	}

	/// <summary>
	/// Fades BGM out. Unlike the character commands, the frame count is passed on without
	/// Calc15FrameRateTo conversion.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_BGMFADEOUT(ArrayList aArg)
	{
		int frame = AScomp.toInt(aArg[0]);
		AsSoundManager.getInstance().fadeOutBgm(frame, false);
		return null;
	}

	private bool _commandExecute_CMD_BGMFADEOUT()
	{
		return false;
	}

	/// <summary>
	/// Creates an adventure-system character from a name, slot, position, layer and flip flag. It
	/// shows the wait mark and returns the new character id as the script result.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRMAKE(ArrayList aArg)
	{
		EventScriptManager.getInstance().showWaitMark();
		string name = AScomp.toString(aArg[0]);
		int slot = AScomp.toInt(aArg[1]);
		int x = AScomp.toInt(aArg[2]);
		int y = AScomp.toInt(aArg[3]);
		int layer = AScomp.toInt(aArg[4]);
		int flipx = AScomp.toInt(aArg[5]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		int value = advSysManager.makeCharacter(name, slot, x, y, layer, flipx);
		return EventScriptReturnObject.CreateInteger(value);
	}

	private bool _commandExecute_CMD_CHRMAKE()
	{
		return false;
	}

	/// <summary>
	/// Deletes the character with the given id.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRDELETE(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		advSysManager.deleteCharacter(id);
		return null;
	}

	private bool _commandExecute_CMD_CHRDELETE()
	{
		return false;
	}

	/// <summary>
	/// Sets a spotlight on a character. If isSetSpotLightDoneCharacter already reports done, the
	/// script continues without sleeping; otherwise it polls under id 152.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRSPOT(ArrayList aArg)
	{
		int num = AScomp.toInt(aArg[0]);
		int num2 = AScomp.toInt(aArg[1]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		advSysManager.setSpotLightCharacter(num, num2);
		// This immediate check avoids a one-tick sleep when the spotlight change takes effect
		// straight away.
		bool flag = advSysManager.isSetSpotLightDoneCharacter(num);
		if (flag)
		{
			return null;
		}
		this._VM.sleep();
		this._aArg = aArg;
		this._activeCommand = 152;
		return null;
	}

	/// <summary>
	/// Checks the same character id each tick, then releases _aArg and the active id before the
	/// next tick once done.
	/// </summary>
	private bool _commandExecute_CMD_CHRSPOT()
	{
		int id = AScomp.toInt(this._aArg[0]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		bool flag = advSysManager.isSetSpotLightDoneCharacter(id);
		if (flag)
		{
			this._VM.wakeup(null);
			this._aArg = null;
			this._activeCommand = _DISABLE_COMMAND;
		}
		return false;
	}

	/// <summary>
	/// Brings a character on screen with a mode and duration. The duration is converted with
	/// Calc15FrameRateTo before use; for example, a script value of 15 becomes whatever that helper
	/// returns for 15. The script does not wait.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRIN(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int mode = AScomp.toInt(aArg[1]);
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt(aArg[2]));
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		advSysManager.screenInCharacter(id, mode, frame);
		EventScriptManager.getInstance().hideWaitMark();
		return null;
	}

	private bool _commandExecute_CMD_CHRIN()
	{
		return false;
	}

	/// <summary>
	/// Takes a character off screen, the counterpart of CHRIN. It uses the same argument layout and
	/// conversion and does not wait.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHROUT(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int mode = AScomp.toInt(aArg[1]);
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt(aArg[2]));
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		advSysManager.screenOutCharacter(id, mode, frame);
		return null;
	}

	private bool _commandExecute_CMD_CHROUT()
	{
		return false;
	}

	/// <summary>
	/// Moves a character by an x/y offset with a mode and converted duration. It does not wait.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHROFSMOVE(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int x = AScomp.toInt(aArg[1]);
		int y = AScomp.toInt(aArg[2]);
		int mode = AScomp.toInt(aArg[3]);
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt(aArg[4]));
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		advSysManager.offsetMoveCharacter(id, x, y, mode, frame);
		return null;
	}

	private bool _commandExecute_CMD_CHROFSMOVE()
	{
		return false;
	}

	/// <summary>
	/// Restarts the adventure system's update cycle by calling endUpdate and then beginUpdate. The
	/// script waits only when the first argument is exactly 1.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRUPTDATE(ArrayList aArg)
	{
		int num = AScomp.toInt(aArg[0]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		advSysManager.endUpdate();
		advSysManager.beginUpdate();
		// Any value other than 1, such as 0 or 2, returns at once. In that case update() is not
		// called from here at all.
		if (num == 1)
		{
			this._VM.sleep();
			this._aArg = aArg;
			this._activeCommand = 156;
		}
		return null;
	}

	/// <summary>
	/// While waiting, this executor is what drives advSysManager.update() each tick. The VM resumes
	/// once isUpdateDone reports true.
	/// </summary>
	private bool _commandExecute_CMD_CHRUPTDATE()
	{
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		advSysManager.update();
		bool flag = advSysManager.isUpdateDone();
		if (flag)
		{
			this._VM.wakeup(null);
			this._aArg = null;
			this._activeCommand = _DISABLE_COMMAND;
		}
		return false;
	}

	/// <summary>
	/// Starts a named animation on a character with a mode. Use CHRWAIT to block until a named
	/// animation finishes.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRANIM(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		string animename = AScomp.toString(aArg[1]);
		int mode = AScomp.toInt(aArg[2]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		advSysManager.palyAnimationCharacter(id, animename, mode);
		return null;
	}

	private bool _commandExecute_CMD_CHRANIM()
	{
		return false;
	}

	/// <summary>
	/// Stores the character id and animation name and polls under id 158.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRWAIT(ArrayList aArg)
	{
		this._VM.sleep();
		this._aArg = aArg;
		this._activeCommand = 158;
		return null;
	}

	/// <summary>
	/// waitAnimationCharacter is asked every tick with the stored id and name. A true result
	/// resumes the script and drops the stored arguments.
	/// </summary>
	private bool _commandExecute_CMD_CHRWAIT()
	{
		int id = AScomp.toInt(this._aArg[0]);
		string animename = AScomp.toString(this._aArg[1]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		bool flag = advSysManager.waitAnimationCharacter(id, animename);
		if (flag)
		{
			this._VM.wakeup(null);
			this._aArg = null;
			this._activeCommand = _DISABLE_COMMAND;
		}
		return false;
	}

	/// <summary>
	/// Sets a single integer parameter on a character through setParamater. It does not wait.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRSETPRM(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int prm = AScomp.toInt(aArg[1]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		advSysManager.setParamater(id, prm);
		return null;
	}

	private bool _commandExecute_CMD_CHRSETPRM()
	{
		return false;
	}

	/// <summary>
	/// Applies a continuous clip mask from a file and clip name, at a position, layer and count
	/// taken from the arguments.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRMASK(ArrayList aArg)
	{
		string filename = AScomp.toString(aArg[0]);
		string clipname = AScomp.toString(aArg[1]);
		int posx = AScomp.toInt(aArg[2]);
		int posy = AScomp.toInt(aArg[3]);
		int layer = AScomp.toInt(aArg[4]);
		int num = AScomp.toInt(aArg[5]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			clipManager.setClipMaskContinuous(filename, clipname, posx, posy, layer, num);
			// The mask is applied a second time: one mask clip, on layer 19.
			clipManager.setClipMaskContinuous(filename, clipname, posx, posy, 19, 1);
		}
		return null;
	}

	private bool _commandExecute_CMD_CHRMASK()
	{
		return false;
	}

	/// <summary>
	/// Same as CHRMASK, but it makes only the call with the script's own layer and count, and no
	/// fixed-layer call.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRMASK2(ArrayList aArg)
	{
		string filename = AScomp.toString(aArg[0]);
		string clipname = AScomp.toString(aArg[1]);
		int posx = AScomp.toInt(aArg[2]);
		int posy = AScomp.toInt(aArg[3]);
		int layer = AScomp.toInt(aArg[4]);
		int num = AScomp.toInt(aArg[5]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			clipManager.setClipMaskContinuous(filename, clipname, posx, posy, layer, num);
		}
		return null;
	}

	private bool _commandExecute_CMD_CHRMASK2()
	{
		return false;
	}

	/// <summary>
	/// Mirrors a clip horizontally. A nonzero second argument sets scale x to -1, and 0 restores 1;
	/// scale y stays 1 in both cases.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MCFLIP(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int num = AScomp.toInt(aArg[1]);
		EventClipManager clipManager = EventScriptManager.getInstance().m_clipManager;
		if (clipManager != null)
		{
			if (num != 0)
			{
				clipManager.setClipScale(id, -1f, 1f);
			}
			else
			{
				clipManager.setClipScale(id, 1f, 1f);
			}
		}
		return null;
	}

	private bool _commandExecute_CMD_MCFLIP()
	{
		return false;
	}

	/// <summary>
	/// Character version of MCFLIP. Nonzero flips by setting scale x to -1, and 0 restores normal
	/// scale.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRFLIP(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int num = AScomp.toInt(aArg[1]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		if (advSysManager != null)
		{
			if (num != 0)
			{
				advSysManager.setScaleCharacter(id, -1f, 1f);
			}
			else
			{
				advSysManager.setScaleCharacter(id, 1f, 1f);
			}
		}
		return null;
	}

	private bool _commandExecute_CMD_CHRFLIP()
	{
		return false;
	}

	/// <summary>
	/// Turns the adventure system's automatic adjustment on for any nonzero argument and off for 0.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRAUTOADJUST(ArrayList aArg)
	{
		int num = AScomp.toInt(aArg[0]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		if (advSysManager != null)
		{
			if (num != 0)
			{
				advSysManager.setAutomaticAdjustment(true);
			}
			else
			{
				advSysManager.setAutomaticAdjustment(false);
			}
		}
		return null;
	}

	private bool _commandExecute_CMD_CHRAUTOADJUST()
	{
		return false;
	}

	/// <summary>
	/// Shows a character for a nonzero second argument and hides it for 0.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRVISIBLE(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int num = AScomp.toInt(aArg[1]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		if (advSysManager != null)
		{
			if (num != 0)
			{
				advSysManager.setVisibleCharacter(id, true);
			}
			else
			{
				advSysManager.setVisibleCharacter(id, false);
			}
		}
		return null;
	}

	private bool _commandExecute_CMD_CHRVISIBLE()
	{
		return false;
	}

	/// <summary>
	/// Fades a character in over a converted frame count. The script waits under id 166 only when
	/// that converted count is positive and the third argument is nonzero.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRFADEIN(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt(aArg[1]));
		int num = AScomp.toInt(aArg[2]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		if (advSysManager != null)
		{
			advSysManager.setFadeInCharacter(id, frame);
			// A zero-length fade never sleeps, even if the wait flag is set. This keeps the script
			// from polling a fade that finishes at once.
			if (frame > 0 && num != 0)
			{
				this._aArg = aArg;
				this._activeCommand = 166;
				this._VM.sleep();
			}
		}
		return null;
	}

	/// <summary>
	/// Polls isFadeDoneCharacter for the stored id. The id is cleared before wakeup, so a command
	/// run right after waking starts from an idle state.
	/// </summary>
	private bool _commandExecute_CMD_CHRFADEIN()
	{
		int id = AScomp.toInt(this._aArg[0]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		if (advSysManager != null)
		{
			bool flag = advSysManager.isFadeDoneCharacter(id);
			if (flag)
			{
				this._aArg = null;
				this._activeCommand = _DISABLE_COMMAND;
				this._VM.wakeup(null);
			}
		}
		return false;
	}

	/// <summary>
	/// Counterpart of CHRFADEIN using setFadeOutCharacter. It uses the same wait rule: converted
	/// frames greater than 0 and a nonzero flag.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRFADEOUT(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt(aArg[1]));
		int num = AScomp.toInt(aArg[2]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		if (advSysManager != null)
		{
			advSysManager.setFadeOutCharacter(id, frame);
			if (frame > 0 && num != 0)
			{
				this._aArg = aArg;
				this._activeCommand = 167;
				this._VM.sleep();
			}
		}
		return null;
	}

	/// <summary>
	/// Shares its completion test, isFadeDoneCharacter, with the fade-in executor.
	/// </summary>
	private bool _commandExecute_CMD_CHRFADEOUT()
	{
		int id = AScomp.toInt(this._aArg[0]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		if (advSysManager != null)
		{
			bool flag = advSysManager.isFadeDoneCharacter(id);
			if (flag)
			{
				this._aArg = null;
				this._activeCommand = _DISABLE_COMMAND;
				this._VM.wakeup(null);
			}
		}
		return false;
	}

	/// <summary>
	/// Places a character instantly by calling the move setter with 0 frames and smoothing 0.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRPOSITION(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int x = AScomp.toInt(aArg[1]);
		int y = AScomp.toInt(aArg[2]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		if (advSysManager != null)
		{
			advSysManager.setPositionCharacter(id, x, y, 0, 0);
		}
		return null;
	}

	private bool _commandExecute_CMD_CHRPOSITION()
	{
		return false;
	}

	/// <summary>
	/// Moves a character to x/y over a converted frame count with a smoothing value. The sixth
	/// argument requests a wait.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRMOVE(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int x = AScomp.toInt(aArg[1]);
		int y = AScomp.toInt(aArg[2]);
		int frame = ASutil.Calc15FrameRateTo(AScomp.toInt(aArg[3]));
		int smooth = AScomp.toInt(aArg[4]);
		int num = AScomp.toInt(aArg[5]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		if (advSysManager != null)
		{
			advSysManager.setPositionCharacter(id, x, y, frame, smooth);
			// All three conditions must hold for the script to wait. For example, frames 10,
			// smooth 0 and flag 1 does not sleep, while frames 10, smooth 1 and flag 1 sleeps
			// under id 169 until isMoveDoneCharacter is true.
			if (frame > 0 && smooth != 0 && num != 0)
			{
				this._aArg = aArg;
				this._activeCommand = 169;
				this._VM.sleep();
			}
		}
		return null;
	}

	private bool _commandExecute_CMD_CHRMOVE()
	{
		int id = AScomp.toInt(this._aArg[0]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		if (advSysManager != null)
		{
			bool flag = advSysManager.isMoveDoneCharacter(id);
			if (flag)
			{
				this._aArg = null;
				this._activeCommand = _DISABLE_COMMAND;
				this._VM.wakeup(null);
			}
		}
		return false;
	}

	/// <summary>
	/// Sets an emotion value on a character without waiting.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHREMO(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int emotion = AScomp.toInt(aArg[1]);
		AdventureSystemManager advSysManager = EventScriptManager.getInstance().m_advSysManager;
		if (advSysManager != null)
		{
			advSysManager.setEmotionCharacter(id, emotion);
		}
		return null;
	}

	private bool _commandExecute_CMD_CHREMO()
	{
		return false;
	}

	/// <summary>
	/// Shows a line in the message window and sleeps. The VM is woken by the window's completion
	/// delegate, not by control(), so no executor slot is used.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MESPRINT(ArrayList aArg)
	{
		EventScriptManager.getInstance().hideWaitMark();
		MessageWindow2 messageWindow = EventScriptManager.getInstance().m_messageWindow;
		string s = this._addReturn(AScomp.toString(aArg[2]));
		// Argument 0 is passed as the window's name string, argument 1 as an integer option, and
		// argument 2 is the text, wrapped as a single-element list.
		messageWindow.startMessage(new AsPoint(0f, 0f), false, AScomp.toString(aArg[0]), new ArrayList
		{
			s
		}, AScomp.toInt(aArg[1]), true, delegate
		{
			this._VM.wakeup(null);
		}, null);
		this._VM.sleep();
		return null;
	}

	private bool _commandExecute_CMD_MESPRINT()
	{
		return false;
	}

	/// <summary>
	/// Closes the message window unless it reports it is already closed. The script does not wait
	/// for the close to finish.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MESCLOSE(ArrayList aArg)
	{
		MessageWindow2 messageWindow = EventScriptManager.getInstance().m_messageWindow;
		if (messageWindow.isClosed())
		{
			return null;
		}
		messageWindow.close(null);
		return null;
	}

	private bool _commandExecute_CMD_MESCLOSE()
	{
		return false;
	}

	/// <summary>
	/// Applies the same alignment value to both the message window and the telop window, so the two
	/// stay consistent.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MESALIGN(ArrayList aArg)
	{
		MessageWindow2 messageWindow = EventScriptManager.getInstance().m_messageWindow;
		MessageWindow2 telopWindow = EventScriptManager.getInstance().m_telopWindow;
		messageWindow.setAlign(AScomp.toInt(aArg[0]));
		telopWindow.setAlign(AScomp.toInt(aArg[0]));
		return null;
	}

	private bool _commandExecute_CMD_MESALIGN()
	{
		return false;
	}

	/// <summary>
	/// Clears the message window's text without closing it.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_MESCLEAR(ArrayList aArg)
	{
		MessageWindow2 messageWindow = EventScriptManager.getInstance().m_messageWindow;
		messageWindow.clearMessage();
		return null;
	}

	private bool _commandExecute_CMD_MESCLEAR()
	{
		return false;
	}

	/// <summary>
	/// Shows a telop at the float position given by the first two arguments, with an empty name and
	/// -1 as the integer option. The wake comes from the window's delegate, just as with MESPRINT.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_TELOPPRINT(ArrayList aArg)
	{
		MessageWindow2 telopWindow = EventScriptManager.getInstance().m_telopWindow;
		AsPoint pos = new AsPoint(AScomp.toFloat(aArg[0]), AScomp.toFloat(aArg[1]));
		string s = this._addReturn(AScomp.toString(aArg[2]));
		telopWindow.startMessage(pos, true, string.Empty, new ArrayList
		{
			s
		}, -1, true, delegate
		{
			this._VM.wakeup(null);
		}, null);
		this._VM.sleep();
		return null;
	}

	private bool _commandExecute_CMD_TELOPPRINT()
	{
		return false;
	}

	/// <summary>
	/// Closes the telop window if it is open, with no wait.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_TELOPCLOSE(ArrayList aArg)
	{
		MessageWindow2 telopWindow = EventScriptManager.getInstance().m_telopWindow;
		if (telopWindow.isClosed())
		{
			return null;
		}
		telopWindow.close(null);
		return null;
	}

	private bool _commandExecute_CMD_TELOPCLOSE()
	{
		return false;
	}

	/// <summary>
	/// Looks up character window data by index and, when its swf entry is non-empty, starts loading
	/// that file under the Event/Chr/ folder. It does not wait.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRLOAD(ArrayList aArg)
	{
		int index = AScomp.toInt(aArg[0]);
		Hashtable hashtable = CharaWndData.getInstance().A_CHAR_DATA[index] as Hashtable;
		// The cast assumes the entry holds a string. An entry whose value is the empty string
		// skips the load entirely.
		if ((string)hashtable["swf"] != string.Empty)
		{
			ResourceManager.getInstance().load("Event/Chr/" + hashtable["swf"], null, null, false);
		}
		return null;
	}

	private bool _commandExecute_CMD_CHRLOAD()
	{
		return false;
	}

	/// <summary>
	/// Shows text in the character window. Argument 0 selects the character, arguments 1 and 2 give
	/// the position, and argument 3 is the text. The window is switched to type 0 before the
	/// character and message are set.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRPRINT(ArrayList aArg)
	{
		EventScriptManager.getInstance().hideWaitMark();
		CharaWnd chrWindow = EventScriptManager.getInstance().m_chrWindow;
		chrWindow.setPos(new AsPoint(AScomp.toFloat(aArg[1]), AScomp.toFloat(aArg[2])));
		chrWindow.changeWindow(0);
		chrWindow.changeCharacter(AScomp.toInt(aArg[0]));
		string s = this._addReturn(AScomp.toString(aArg[3]));
		chrWindow.setMessage(new ArrayList
		{
			s
		}, 0, delegate(CharaWnd wnd)
		{
			// The message-done delegate wakes the VM; the script resumes with no value.
			this._VM.wakeup(null);
		}, true);
		this._VM.sleep();
		return null;
	}

	private bool _commandExecute_CMD_CHRPRINT()
	{
		return false;
	}

	/// <summary>
	/// Closes the character window without waiting or checking whether it is open.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHRCLOSE(ArrayList aArg)
	{
		CharaWnd chrWindow = EventScriptManager.getInstance().m_chrWindow;
		chrWindow.close(null);
		return null;
	}

	private bool _commandExecute_CMD_CHRCLOSE()
	{
		return false;
	}

	private string _addReturn(string str)
	{
		return str;
	}

	/// <summary>
	/// Opens a yes/no window with button ids 1 and 2 on priority layer 5 and sleeps. control()
	/// drives the window, and _cbCloseYesNo resumes the script.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_YESNOSELECT(ArrayList aArg)
	{
		this._yesnoWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig().addParent(ProcessMain.getInstance().getPriority(5)).addYesNoButton(1, 2).addClosedCallback(new WindowYesNoWindowConfig.CallbackFunc(this._cbCloseYesNo)));
		this._VM.sleep();
		return null;
	}

	private bool _commandExecute_CMD_YESNOSELECT()
	{
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_YESNOSELECTPOS(ArrayList aArg)
	{
		this._yesnoWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig().addParent(ProcessMain.getInstance().getPriority(5)).addYesNoButton(1, 2).addClosedCallback(new WindowYesNoWindowConfig.CallbackFunc(this._cbCloseYesNo)));
		this._VM.sleep();
		return null;
	}

	private bool _commandExecute_CMD_YESNOSELECTPOS()
	{
		return false;
	}

	/// <summary>
	/// Like YESNOSELECT, but the two button captions come from the first two arguments.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_YESNOSELECTEX(ArrayList aArg)
	{
		string text = AScomp.toString(aArg[0]);
		string text2 = AScomp.toString(aArg[1]);
		this._yesnoWindow = new WindowYesNoWindow(new WindowYesNoWindowConfig().addParent(ProcessMain.getInstance().getPriority(5)).addYesNoButton(text, text2).addClosedCallback(new WindowYesNoWindowConfig.CallbackFunc(this._cbCloseYesNo)));
		this._VM.sleep();
		return null;
	}

	private bool _commandExecute_CMD_YESNOSELECTEX()
	{
		return false;
	}

	/// <summary>
	/// Runs when the yes/no window closes. The VM is woken with 1 for yes and 0 otherwise.
	/// </summary>
	private void _cbCloseYesNo(WindowYesNoWindow window)
	{
		// The answer is read from m_bWasYes before the window is released, because the field is
		// nulled right after.
		this._VM.wakeup(EventScriptReturnObject.CreateInteger((!this._yesnoWindow.m_bWasYes) ? 0 : 1));
		this._yesnoWindow.release();
		this._yesnoWindow = null;
	}

	/// <summary>
	/// Waits for a mouse click, registered with InputManager using this object as the key.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_WAITCLICK(ArrayList aArg)
	{
		// Registering with this object as key lets the click handler remove exactly this
		// registration with delMouseCallback(this).
		InputManager.getInstance().addMouseCallback(this, 0, null, new InputManager.InputCallbackFunc(this._cbClickCmdWaitClick), null, null, 0);
		MessageWindow2 messageWindow = EventScriptManager.getInstance().m_messageWindow;
		if (messageWindow.isOpen())
		{
			// With no arguments, the open message window shows its key mark. Passing any argument
			// hides it during the wait.
			messageWindow.dispKeyMark(aArg.Count == 0);
		}
		this._VM.sleep();
		return null;
	}

	/// <summary>
	/// Handles the click: unregisters first so a second click cannot wake the VM twice, plays sound
	/// effect 17, hides the key mark and resumes the script.
	/// </summary>
	private bool _cbClickCmdWaitClick(CEvent cevent)
	{
		InputManager.getInstance().delMouseCallback(this);
		AsSoundManager.getInstance().playSe(17, 1f, 2, 0);
		MessageWindow2 messageWindow = EventScriptManager.getInstance().m_messageWindow;
		if (messageWindow.isOpen())
		{
			messageWindow.dispKeyMark(false);
		}
		this._VM.wakeup(null);
		return false;
	}

	private bool _commandExecute_CMD_WAITCLICK()
	{
		return false;
	}

	/// <summary>
	/// Builds an empty select menu whose decide callback is _cbSelectWindow. It does not open or
	/// wait; ADDSELECTWINDOW and EXECSELECTWINDOW must follow.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CREATESELECTWINDOW(ArrayList aArg)
	{
		// A previous menu that never reached its callback is released first, so two menus never
		// exist at once.
		if (this._selectWindow != null)
		{
			this._selectWindow.release();
		}
		this._selectWindow = new WindowMenu(new WindowBase.DecideCallback(this._cbSelectWindow), 0, null);
		return null;
	}

	private bool _commandExecute_CMD_CREATESELECTWINDOW()
	{
		return false;
	}

	/// <summary>
	/// Appends a text button to the current menu. The first argument is the id returned when it is
	/// chosen, and the second is the caption. CREATESELECTWINDOW must run first, or _selectWindow
	/// is null.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_ADDSELECTWINDOW(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		// This is a direct cast, so the caption argument must already be a string; no AScomp
		// conversion is applied here.
		string text = (string)aArg[1];
		this._selectWindow.addWindowItem(new WindowTextButton(text, id, 1.5f, 1f), false);
		return null;
	}

	private bool _commandExecute_CMD_ADDSELECTWINDOW()
	{
		return false;
	}

	/// <summary>
	/// Attaches the menu to the message parent, turns off cancel so a choice is required, opens it
	/// at the two argument values and sleeps. The script resumes in _cbSelectWindow.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EXECSELECTWINDOW(ArrayList aArg)
	{
		int pri = AScomp.toInt(aArg[0]);
		int id = AScomp.toInt(aArg[1]);
		EventScriptManager.getInstance().m_messageParentMc.addChild(this._selectWindow);
		this._selectWindow.setEnableCancel(false);
		this._selectWindow.open((float)pri, (float)id, 1);
		this._VM.sleep();
		return null;
	}

	private bool _commandExecute_CMD_EXECSELECTWINDOW()
	{
		return false;
	}

	/// <summary>
	/// Wakes the VM with the chosen button's id, then releases the menu so control() stops driving
	/// it.
	/// </summary>
	private void _cbSelectWindow(int resultFlag, int resultId)
	{
		this._VM.wakeup(EventScriptReturnObject.CreateInteger(resultId));
		this._selectWindow.release();
		this._selectWindow = null;
	}

	/// <summary>
	/// Unregisters temporary event info for the given id. The argument goes through toInt before
	/// toUint, so a script number is first made an int.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_SETEVENTOFFTMP(ArrayList aArg)
	{
		uint id = AScomp.toUint(AScomp.toInt(aArg[0]));
		EventScriptManager.getInstance().unregisterTemporaryInfo(id);
		return null;
	}

	private bool _commandExecute_CMD_SETEVENTOFFTMP()
	{
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_EQUESTACCEPTDISP(ArrayList aArg)
	{
		return null;
	}

	private bool _commandExecute_CMD_EQUESTACCEPTDISP()
	{
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_EQUESTCLEARDISP(ArrayList aArg)
	{
		return null;
	}

	private bool _commandExecute_CMD_EQUESTCLEARDISP()
	{
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_EQUESTCONTINUEDISP(ArrayList aArg)
	{
		return null;
	}

	private bool _commandExecute_CMD_EQUESTCONTINUEDISP()
	{
		return false;
	}

	/// <summary>
	/// Shows a quest message in a new character window, plays a sound effect after a delay, and
	/// closes the window once the player clicks. Arguments: quest id, text variant, sound effect id
	/// and delay.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTMESSAGE(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		int num = AScomp.toInt(aArg[1]);
		int num2 = AScomp.toInt(aArg[2]);
		int num3 = ASutil.Calc15FrameRateTo(AScomp.toInt(aArg[3]));
		Equest equest = EquestManager.getInstance().findEquest(id);
		string text = null;
		// Variant 0 picks one of two message templates by quest type and fills it with the current
		// phase title. For a type other than 0 or 1, the template is null when Printf runs.
		if (num == 0)
		{
			text = null;
			if (equest.m_data.m_type == 0)
			{
				text = MessageManager.getInstance().getMessage(853);
			}
			else if (equest.m_data.m_type == 1)
			{
				text = MessageManager.getInstance().getMessage(854);
			}
			text = Printf.printf(new object[]
			{
				text,
				equest.m_currentPhaseData.m_title
			});
		}
		else if (num == 1)
		{
			text = MessageManager.getInstance().getMessage(857);
			text = Printf.printf(new object[]
			{
				text,
				equest.m_previousPhaseData.m_title
			});
		}
		ArrayList aMessage = new ArrayList
		{
			text
		};
		Sprite priority = ProcessMain.getInstance().getPriority(5);
		// The window is created fresh on each call, placed at (930, 550) on priority layer 5. Its
		// click delegate only sets a flag; the executor decides when to close.
		this._equestMessageWnd = new CharaWnd(0, 745, null);
		this._equestMessageWnd.setParentAndPos(priority, new AsPoint(930f, 550f));
		this._equestMessageWnd.setMessage(aMessage, 2, delegate(CharaWnd characterWindow)
		{
			this._bWindowClick = true;
		}, false);
		// A sound effect id of -1 means use effect 2 instead.
		this._playSeNo = num2;
		if (this._playSeNo == -1)
		{
			this._playSeNo = 2;
		}
		this._waitFrameCount = 0;
		// The delay is first converted with Calc15FrameRateTo, then scaled. For example, a
		// converted 2 gives a 60-frame delay. A converted -1 gives 60 frames, and any other
		// negative value gives 0.
		if (num3 >= 0)
		{
			this._waitFrameValue = 30 * num3;
		}
		else if (num3 == -1)
		{
			this._waitFrameValue = 60;
		}
		else
		{
			this._waitFrameValue = 0;
		}
		// The three stage flags are reset so a previous message cannot skip the sound effect or
		// the close.
		this._bWindowClick = false;
		this._bWindowCloseCallDone = false;
		this._bSePlayCallDone = false;
		this._activeCommand = 174;
		this._VM.sleep();
		return null;
	}

	/// <summary>
	/// Advances in fixed order: drive the window, count frames, play the sound effect once the
	/// delay passes, close after both the effect and a click, and finally release and wake when the
	/// window reports it is closed.
	/// </summary>
	private bool _commandExecute_CMD_EQUESTMESSAGE()
	{
		if (this._equestMessageWnd != null)
		{
			this._equestMessageWnd.control();
		}
		this._waitFrameCount += ASutil.GetProgressFrame();
		if (this._waitFrameCount >= this._waitFrameValue && !this._bSePlayCallDone)
		{
			AsSoundManager.getInstance().playSeMe(this._playSeNo, 1f);
			this._bSePlayCallDone = true;
		}
		// A click before the delay expires is remembered, but the close waits until the sound
		// effect has been triggered.
		if (this._bSePlayCallDone && this._bWindowClick && !this._bWindowCloseCallDone)
		{
			this._equestMessageWnd.close(null);
			this._bWindowCloseCallDone = true;
		}
		if (this._equestMessageWnd.isClosed())
		{
			this._equestMessageWnd.release();
			this._equestMessageWnd = null;
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return false;
	}

	/// <summary>
	/// Opens a quest detail window and waits under id 175 until it is done. The second argument
	/// selects layout 0, 1 or 2.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTDETAILTASK(ArrayList aArg)
	{
		int questId = AScomp.toInt(aArg[0]);
		int type = AScomp.toInt(aArg[1]);
		// The sleep is set up before the possible network request, so the script stays paused
		// while the quest data is fetched.
		this._activeCommand = 175;
		this._VM.sleep();
		Equest equest = EquestManager.getInstance().findEquest(questId);
		// An unknown quest with type 0 to 2 is first requested from the server. The window is
		// built only inside the reply callback, and the executor does nothing until then.
		if (equest == null && (type == 0 || type == 1 || type == 2))
		{
			ZnCallback.NetResultCallback callback = delegate(NetResult res)
			{
				// The callback re-reads id and type from _aArg instead of relying on the captured
				// locals, so it uses what was stored when the request was sent.
				questId = AScomp.toInt(this._aArg[0]);
				type = AScomp.toInt(this._aArg[1]);
				Equest equest4 = EquestManager.getInstance().findEquest(questId);
				Sprite priority = ProcessMain.getInstance().getPriority(5);
				this._questDetailWindow = new QuestDetailWindow(priority);
				if (type == 0)
				{
					this._questDetailWindow.open(equest4, null, 0, 0, 1, 1, null);
				}
				else if (type == 1)
				{
					this._questDetailWindow.open(equest4, null, 0, 1, 2, 2, null);
					this._questDetailWindow.setClearVisible(false);
					equest4.m_clearFlag = false;
				}
				else if (type == 2)
				{
					this._questDetailWindow.setup2nd(equest4, null, 0, 1);
					this._questDetailWindow.open(equest4, null, 0, 2, 2, 3, null);
					equest4.m_clearFlag = false;
				}
			};
			// _aArg must be set before the request, because the reply callback reads it.
			this._aArg = aArg;
			this._bRecieve = false;
			this._questDetailWindow = null;
			NetMediator.getInstance().request(new NetTaskEQuestOrderEntry(callback, questId, false));
		}
		else
		{
			equest = EquestManager.getInstance().findEquest(questId);
			Sprite priority = ProcessMain.getInstance().getPriority(5);
			// A known quest goes through updateSystemEquest first and then opens with its phase
			// data. Layouts 1 and 2 also clear the quest's clear flag.
			EquestManager.getInstance().updateSystemEquest(questId, type);
			this._questDetailWindow = new QuestDetailWindow(priority);
			if (type == 0)
			{
				this._questDetailWindow.open(equest, equest.m_currentPhaseData, 0, 0, 1, 1, null);
			}
			else if (type == 1)
			{
				this._questDetailWindow.open(equest, equest.m_previousPhaseData, 0, 1, 2, 2, null);
				this._questDetailWindow.setClearVisible(false);
				equest.m_clearFlag = false;
			}
			else if (type == 2)
			{
				this._questDetailWindow.setup2nd(equest, equest.m_currentPhaseData, 0, 1);
				this._questDetailWindow.open(equest, equest.m_previousPhaseData, 0, 2, 2, 3, null);
				equest.m_clearFlag = false;
			}
		}
		return null;
	}

	/// <summary>
	/// Does nothing until _questDetailWindow exists, which covers the network path. It then drives
	/// the window and resumes the VM once isDone reports true.
	/// </summary>
	private bool _commandExecute_CMD_EQUESTDETAILTASK()
	{
		if (this._questDetailWindow != null)
		{
			this._questDetailWindow.control();
			if (this._questDetailWindow.isDone())
			{
				this._questDetailWindow.release();
				this._questDetailWindow = null;
				this._activeCommand = _DISABLE_COMMAND;
				this._VM.wakeup(null);
			}
		}
		return false;
	}

	/// <summary>
	/// Shows or hides the quest title banner. -1 closes it, an id of 0 or more rebuilds and opens
	/// it, and other negative values do nothing.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTVISIBLETITLE(ArrayList aArg)
	{
		int num = AScomp.toInt(aArg[0]);
		Sprite messageParentMc = EventScriptManager.getInstance().m_messageParentMc;
		WindowMenu questTitleWindow = EventScriptManager.getInstance().m_questTitleWindow;
		if (num == -1)
		{
			questTitleWindow.close();
		}
		else if (num >= 0)
		{
			int num2 = 0;
			// When the quest is not found, the banner shows number 0 with this placeholder text
			// instead of failing.
			string text = "NotFoundQuest!!!";
			Equest equest = EquestManager.getInstance().findEquest(num);
			if (equest != null)
			{
				num2 = equest.m_data.m_questNo;
				text = equest.m_currentPhaseData.m_title;
			}
			// The quest number is zero-padded to three digits and converted to full-width
			// characters. For example, quest number 7 becomes "007" in full-width, followed by a
			// space and the title.
			string text2 = Printf.printf(new object[]
			{
				"%03d",
				num2
			});
			text2 = ZnUtils.str2zenkaku(text2) + " " + text;
			WindowText item = new WindowText(text2, 1f, false, true);
			// The x position is 950 minus the text width, so the banner's right edge sits at 950
			// whatever the title length.
			int pos_x = AScomp.toInt(950f - item.width);
			questTitleWindow.clearWindowItem();
			questTitleWindow.addWindowItem(item, false);
			questTitleWindow.setButtonPush(false);
			messageParentMc.addChild(questTitleWindow);
			questTitleWindow.open((float)pos_x, 90f, 1);
		}
		return null;
	}

	private bool _commandExecute_CMD_EQUESTVISIBLETITLE()
	{
		return false;
	}

	/// <summary>
	/// Shows or hides an item-count banner at y 156. -1 closes it; any other value, negatives
	/// included, is treated as an item id.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTVISIBLEITEM(ArrayList aArg)
	{
		int num = AScomp.toInt(aArg[0]);
		Sprite messageParentMc = EventScriptManager.getInstance().m_messageParentMc;
		WindowMenu questItemWindow = EventScriptManager.getInstance().m_questItemWindow;
		if (num == -1)
		{
			questItemWindow.close();
		}
		else
		{
			ItemSpec specFromId = ItemSpec.getSpecFromId(num);
			int itemNumBySpec = ProfileSystem.m_profileUser.getItemNumBySpec(specFromId);
			ProfileItem profileItem = new ProfileItem(specFromId.m_category, specFromId.m_id);
			ProfileItemData itemObject = ProfileSystem.m_pItemDataManager.getItemObject(profileItem);
			// The template message is filled with the full-width item name and the held count
			// formatted two wide. The whole result is then converted to full-width again.
			string text = Printf.printf(new object[]
			{
				MessageManager.getInstance().getMessage(884),
				ZnUtils.str2zenkaku(itemObject.m_name),
				ZnUtils.str2zenkaku(Printf.printf(new object[]
				{
					"%2d",
					itemNumBySpec
				}))
			});
			text = ZnUtils.str2zenkaku(text);
			WindowText item = new WindowText(text, 1f, false, true);
			int pos_x = AScomp.toInt(950f - item.width);
			questItemWindow.clearWindowItem();
			questItemWindow.addWindowItem(item, false);
			questItemWindow.setButtonPush(false);
			messageParentMc.addChild(questItemWindow);
			questItemWindow.open((float)pos_x, 156f, 1);
		}
		return null;
	}

	private bool _commandExecute_CMD_EQUESTVISIBLEITEM()
	{
		return false;
	}

	/// <summary>
	/// Makes sure a quest is accepted. An unknown quest triggers an order-entry request, and the
	/// script waits under id 178. A known quest returns 0 at once without any request.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTSENDACCEPTPROTOCOL(ArrayList aArg)
	{
		int num = AScomp.toInt(aArg[0]);
		if (EquestManager.getInstance().findEquest(num) == null)
		{
			this._bRecieve = false;
			NetMediator.getInstance().request(new NetTaskEQuestOrderEntry(new ZnCallback.NetResultCallback(this._cbRecieveEQuestOrderEntry), num, false));
			this._activeCommand = 178;
			this._VM.sleep();
		}
		else
		{
			return EventScriptReturnObject.CreateInteger(0);
		}
		return null;
	}

	/// <summary>
	/// When the order-entry reply arrives, this marks it as received and reloads all quest data.
	/// The executor also waits for that reload to finish.
	/// </summary>
	private void _cbRecieveEQuestOrderEntry(NetResult res)
	{
		this._bRecieve = true;
		EquestManager.getInstance().loadEquestData(null);
	}

	/// <summary>
	/// Both conditions are required, so the script never resumes before the reloaded quest list
	/// contains the new quest. It resumes with 0, the same value as the immediate path.
	/// </summary>
	private bool _commandExecute_CMD_EQUESTSENDACCEPTPROTOCOL()
	{
		if (this._bRecieve && EquestManager.getInstance().isEndLoadEquestData())
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(EventScriptReturnObject.CreateInteger(0));
		}
		return false;
	}

	/// <summary>
	/// Returns the quest's m_state, or -1 when the quest id is not known.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTGETSTATUS(ArrayList aArg)
	{
		int questId = AScomp.toInt(aArg[0]);
		Equest equest = EquestManager.getInstance().findEquest(questId);
		if (equest == null)
		{
			return EventScriptReturnObject.CreateInteger(-1);
		}
		int value = equest.m_state;
		return EventScriptReturnObject.CreateInteger(value);
	}

	private bool _commandExecute_CMD_EQUESTGETSTATUS()
	{
		return false;
	}

	/// <summary>
	/// Sends a finish-delivery request for a known quest and waits under id 180. An unknown quest
	/// returns -1 without sleeping.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_EQUESTFINISHDELIVERY(ArrayList aArg)
	{
		int questId = AScomp.toInt(aArg[0]);
		Equest equest = EquestManager.getInstance().findEquest(questId);
		if (equest == null)
		{
			return EventScriptReturnObject.CreateInteger(-1);
		}
		EquestManager.getInstance().sendFinishDelivery(questId);
		this._activeCommand = 180;
		this._VM.sleep();
		return null;
	}

	/// <summary>
	/// Waits on EquestManager's own completion flag rather than a local one. The script gets 0 when
	/// delivery ends.
	/// </summary>
	private bool _commandExecute_CMD_EQUESTFINISHDELIVERY()
	{
		bool flag = EquestManager.getInstance().isEndFinishDelivery();
		if (flag)
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(EventScriptReturnObject.CreateInteger(0));
		}
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_DQWSETVISIBLE(ArrayList aArg)
	{
		return null;
	}

	private bool _commandExecute_CMD_DQWSETVISIBLE()
	{
		return false;
	}

	/// <summary>
	/// Switches the target cursor to the hand form for 1 and back for 0. Other values leave it
	/// unchanged.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_SETCURSORICONCLIENT(ArrayList aArg)
	{
		int num = AScomp.toInt(aArg[0]);
		switch (num)
		{
		case 0:
			TargetCursor.getInstance().setHand(false, false);
			break;
		case 1:
			TargetCursor.getInstance().setHand(true, false);
			break;
		}
		return null;
	}

	private bool _commandExecute_CMD_SETCURSORICONCLIENT()
	{
		return false;
	}

	/// <summary>
	/// Stores the second argument under the first argument's integer value. Setting an existing key
	/// overwrites it.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_SETLOCALFLAG(ArrayList aArg)
	{
		this._oLocalFlag[AScomp.toInt(aArg[0])] = aArg[1];
		return null;
	}

	private bool _commandExecute_CMD_SETLOCALFLAG()
	{
		return false;
	}

	/// <summary>
	/// Reads back a value stored by SETLOCALFLAG and returns it converted to an integer.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETLOCALFLAG(ArrayList aArg)
	{
		return EventScriptReturnObject.CreateInteger(AScomp.toInt(this._oLocalFlag[AScomp.toInt(aArg[0])]));
	}

	private bool _commandExecute_CMD_GETLOCALFLAG()
	{
		return false;
	}

	/// <summary>
	/// The PARTY checks ask only about the party. The CARAVAN variants below call the isExist
	/// methods without the party suffix. Each converts the bool through AScomp.toInt for the
	/// script.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_ISREMOTEMONSTERINPARTY(ArrayList aArg)
	{
		bool value = ProfileSystem.m_profileUser.isExistRemoteMonsterInParty();
		return EventScriptReturnObject.CreateInteger(AScomp.toInt(value));
	}

	private bool _commandExecute_CMD_ISREMOTEMONSTERINPARTY()
	{
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_ISSKYMONSTERINPARTY(ArrayList aArg)
	{
		bool value = ProfileSystem.m_profileUser.isExistSkyMonsterInParty();
		return EventScriptReturnObject.CreateInteger(AScomp.toInt(value));
	}

	private bool _commandExecute_CMD_ISSKYMONSTERINPARTY()
	{
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_ISHUGEMONSTERINPARTY(ArrayList aArg)
	{
		bool value = ProfileSystem.m_profileUser.isExistHugeMonsterInParty();
		return EventScriptReturnObject.CreateInteger(AScomp.toInt(value));
	}

	private bool _commandExecute_CMD_ISHUGEMONSTERINPARTY()
	{
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_ISREMOTEMONSTERINCARAVAN(ArrayList aArg)
	{
		bool value = ProfileSystem.m_profileUser.isExistRemoteMonster();
		return EventScriptReturnObject.CreateInteger(AScomp.toInt(value));
	}

	private bool _commandExecute_CMD_ISREMOTEMONSTERINCARAVAN()
	{
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_ISSKYMONSTERINCARAVAN(ArrayList aArg)
	{
		bool value = ProfileSystem.m_profileUser.isExistSkyMonster();
		return EventScriptReturnObject.CreateInteger(AScomp.toInt(value));
	}

	private bool _commandExecute_CMD_ISSKYMONSTERINCARAVAN()
	{
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_ISHUGEMONSTERINCARAVAN(ArrayList aArg)
	{
		bool value = ProfileSystem.m_profileUser.isExistHugeMonster();
		return EventScriptReturnObject.CreateInteger(AScomp.toInt(value));
	}

	private bool _commandExecute_CMD_ISHUGEMONSTERINCARAVAN()
	{
		return false;
	}

	/// <summary>
	/// Shows the new-title popup for a single title id on priority layer 5 and waits under id 191
	/// until PlayerProfileManager reports it has ended.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_NEWTITLETASK(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		ArrayList arrayList = new ArrayList();
		Sprite priority = ProcessMain.getInstance().getPriority(5);
		arrayList.Add(id);
		PlayerProfileManager.getInstance().openNewTitleVirtual(priority, arrayList);
		this._activeCommand = 191;
		this._VM.sleep();
		return null;
	}

	private bool _commandExecute_CMD_NEWTITLETASK()
	{
		if (PlayerProfileManager.getInstance().newTitleEnd())
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return false;
	}

	/// <summary>
	/// Returns 1 when EventScriptManager reports the given event id as enabled, else 0.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_ISSCRIPTBLOCK(ArrayList aArg)
	{
		if (EventScriptManager.getInstance().isEnableEventId(AScomp.toUint(aArg[0])))
		{
			return EventScriptReturnObject.CreateInteger(1);
		}
		return EventScriptReturnObject.CreateInteger(0);
	}

	private bool _commandExecute_CMD_ISSCRIPTBLOCK()
	{
		return false;
	}

	private EventScriptReturnObject _commandCallBack_CMD_EXECDONEINTROJS(ArrayList aArg)
	{
		return null;
	}

	private bool _commandExecute_CMD_EXECDONEINTROJS()
	{
		return false;
	}

	/// <summary>
	/// In this command _bRecieve starts false and the network callback sets it true. The executor
	/// wakes the VM once the flag is true.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_SENDTUTORIALOFF(ArrayList aArg)
	{
		this._bRecieve = false;
		NetMediator.getInstance().request(new NetTaskTutorialOff(delegate(NetResult res)
		{
			this._bRecieve = true;
		}));
		this._activeCommand = 324;
		this._VM.sleep();
		return null;
	}

	/// <summary>
	/// Resumes the script with 0 once the TutorialOff reply callback has set _bRecieve.
	/// </summary>
	private bool _commandExecute_CMD_SENDTUTORIALOFF()
	{
		if (this._bRecieve)
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(EventScriptReturnObject.CreateInteger(0));
		}
		return true;
	}

	/// <summary>
	/// Same as FADEOUT but with a white fade. It stores 107 in _activeCommand, so the FADEOUT
	/// executor performs the isFadeStop poll.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_WHITEOUT(ArrayList aArg)
	{
		int frame = AScomp.toInt(aArg[0]);
		ProcessMain.getInstance().fadeOut(frame, Fade.FadeType.White, null);
		this._activeCommand = 107;
		this._VM.sleep();
		return null;
	}

	private bool _commandExecute_CMD_WHITEOUT()
	{
		if (ProcessMain.getInstance().isFadeStop())
		{
			this._activeCommand = _DISABLE_COMMAND;
			this._VM.wakeup(null);
		}
		return true;
	}

	/// <summary>
	/// Returns 1 if the user holds at least one of the item id, else 0.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_ISHAVEITEM(ArrayList aArg)
	{
		int id = AScomp.toInt(aArg[0]);
		if (ProfileSystem.m_profileUser.getItemNumById(id) > 0)
		{
			return EventScriptReturnObject.CreateInteger(1);
		}
		return EventScriptReturnObject.CreateInteger(0);
	}

	private bool _commandExecute_CMD_ISHAVEITEM()
	{
		return true;
	}

	/// <summary>
	/// Returns the user's count for the given item id directly, so 0 means none held.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETITEMNUM(ArrayList aArg)
	{
		int num = AScomp.toInt(aArg[0]);
		return EventScriptReturnObject.CreateInteger(ProfileSystem.m_profileUser.getItemNumById(num));
	}

	private bool _commandExecute_CMD_GETITEMNUM()
	{
		return true;
	}

	/// <summary>
	/// Adds a camp icon change entry for the profile from an integer and a string argument.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CHANGECAMPICON(ArrayList aArg)
	{
		ProfileSystem.m_profileUser.addChangeCampIcon(AScomp.toInt(aArg[0]), AScomp.toString(aArg[1]));
		return null;
	}

	private bool _commandExecute_CMD_CHANGECAMPICON()
	{
		return true;
	}

	/// <summary>
	/// Creates a script array. The first argument is shifted off as the array id, and the remaining
	/// arguments become the elements.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_CREATEARRAY(ArrayList aArg)
	{
		int id = AScomp.toInt(AScomp.shift(aArg));
		// esicArrayData copies the remaining list, so later changes to the VM's argument list do
		// not alter the stored elements.
		EventScriptInternalCommand.esicArrayData item = new EventScriptInternalCommand.esicArrayData(id, aArg);
		// Ids are not checked for duplicates. A second array with the same id is added after the
		// first, and _getArray always finds the earlier one.
		this._aArray.Add(item);
		return null;
	}

	private bool _commandExecute_CMD_CREATEARRAY()
	{
		return true;
	}

	/// <summary>
	/// Linear search in creation order. It returns null for an id that was never created (or was
	/// dropped by reset), so the array commands below assume CREATEARRAY ran first.
	/// </summary>
	private EventScriptInternalCommand.esicArrayData _getArray(int id)
	{
		foreach (object obj in this._aArray)
		{
			EventScriptInternalCommand.esicArrayData esicArrayData = (EventScriptInternalCommand.esicArrayData)obj;
			if (esicArrayData.m_id == id)
			{
				return esicArrayData;
			}
		}
		return null;
	}

	/// <summary>
	/// Shifts off the array id and returns the stored element count.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_ARRAYLENGTH(ArrayList aArg)
	{
		int id = AScomp.toInt(AScomp.shift(aArg));
		EventScriptInternalCommand.esicArrayData esicArrayData = this._getArray(id);
		return EventScriptReturnObject.CreateInteger(esicArrayData.m_aArray.Count);
	}

	private bool _commandExecute_CMD_ARRAYLENGTH()
	{
		return true;
	}

	/// <summary>
	/// Shifts off the array id and returns the position of the next argument among the stored
	/// elements, as found by AScomp.indexOf.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_ARRAYINDEXOF(ArrayList aArg)
	{
		int id = AScomp.toInt(AScomp.shift(aArg));
		EventScriptInternalCommand.esicArrayData esicArrayData = this._getArray(id);
		return EventScriptReturnObject.CreateInteger(AScomp.indexOf(esicArrayData.m_aArray, aArg[0]));
	}

	private bool _commandExecute_CMD_ARRAYINDEXOF()
	{
		return true;
	}

	/// <summary>
	/// Shifts off the array id, reads the element at the index given by the next argument, and
	/// returns it as an integer. The index must lie within the stored count.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_ARRAYGET(ArrayList aArg)
	{
		int id = AScomp.toInt(AScomp.shift(aArg));
		EventScriptInternalCommand.esicArrayData esicArrayData = this._getArray(id);
		return EventScriptReturnObject.CreateInteger(AScomp.toInt(esicArrayData.m_aArray[AScomp.toInt(aArg[0])]));
	}

	private bool _commandExecute_CMD_ARRAYGET()
	{
		return true;
	}

	/// <summary>
	/// Shifts off an index and returns EventScriptManager's flag data at that index, with no
	/// waiting.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETFLAGDATA(ArrayList aArg)
	{
	    int index = AScomp.toInt(AScomp.shift(aArg));
	    int num = EventScriptManager.getInstance().getFlagData(index);
	    return EventScriptReturnObject.CreateInteger(num);
	}

	private bool _commandExecute_CMD_GETFLAGDATA()
	{
		DebugUtil.assert(false, "EventScriptInternalCommand.as:_commandExecute_CMD_GETFLAGDATA");
		return true;
	}

	/// <summary>
	/// Only sets the profile system's m_bTutorialPatchEnd flag to true. It does not sleep.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_RUNRESOURCEDL(ArrayList aArg)
	{
		ProfileSystem.getInstance().m_bTutorialPatchEnd = true;
		return null;
	}

	private bool _commandExecute_CMD_RUNRESOURCEDL()
	{
		return false;
	}

	/// <summary>
	/// Opens a tutorial guide on priority layer 14. The first argument is the guide id, and every
	/// later argument becomes one entry of a string array.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_OPENTUTORIALGUIDE(ArrayList aArg)
	{
		this._VM.sleep();
		EventScriptManager.getInstance().hideWaitMark();
		Sprite priority = ProcessMain.getInstance().getPriority(14);
		// The as-casts yield null for arguments that are not strings instead of throwing.
		string guideId = aArg[0] as string;
		// For example, with three arguments the array holds arguments 1 and 2; with one argument
		// it is empty. At least one argument is required.
		string[] array = new string[aArg.Count - 1];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = (aArg[i + 1] as string);
		}
		// Sound effect 125 is loaded here, and the executor waits for resources before playing it
		// and opening the window.
		AsSoundManager.getInstance().loadSeResource(125, false);
		this._tutorialGuideWindow = new TutorialGuideWindow(priority, guideId, array, false);
		// Shared with OPENINSTAYOUTPOP. false means the window has not been opened yet, so the
		// executor is still in its first phase.
		this._bSeInformation = false;
		this._activeCommand = 196;
		return null;
	}

	/// <summary>
	/// Runs in two phases. It first waits for the ResourceManager check, then plays sound effect
	/// 125 and opens the window once. After that it drives the window until control() returns
	/// false, then releases it and resumes the script.
	/// </summary>
	private bool _commandExecute_CMD_OPENTUTORIALGUIDE()
	{
		if (!this._bSeInformation)
		{
			if (ResourceManager.getInstance().isLoaded(string.Empty))
			{
				AsSoundManager.getInstance().playSe(125, 1f, 2, 0);
				this._tutorialGuideWindow.openWindow();
				this._bSeInformation = true;
			}
		}
		else if (!this._tutorialGuideWindow.control())
		{
			// Release happens here, and also in release(), so the window is freed whether it
			// finishes normally or the owner shuts down first.
			if (this._tutorialGuideWindow != null)
			{
				this._tutorialGuideWindow.release();
			}
			this._tutorialGuideWindow = null;
			this._VM.wakeup(null);
			this._activeCommand = _DISABLE_COMMAND;
		}
		return true;
	}

	/// <summary>
	/// Same two-phase flow as OPENTUTORIALGUIDE, for a pop-in window built from a texture name and
	/// a table name passed as string arguments.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_OPENINSTAYOUTPOP(ArrayList aArg)
	{
		this._VM.sleep();
		EventScriptManager.getInstance().hideWaitMark();
		Sprite priority = ProcessMain.getInstance().getPriority(14);
		string itemIdTextureName = aArg[0] as string;
		string itemIdTableName = aArg[1] as string;
		AsSoundManager.getInstance().loadSeResource(125, false);
		this._popInStayOutWindow = new PopInStayOutWindow(priority, itemIdTextureName, itemIdTableName);
		this._bSeInformation = false;
		this._activeCommand = 197;
		return null;
	}

	/// <summary>
	/// Mirrors the tutorial guide executor, driving _popInStayOutWindow instead.
	/// </summary>
	private bool _commandExecute_CMD_OPENINSTAYOUTPOP()
	{
		if (!this._bSeInformation)
		{
			if (ResourceManager.getInstance().isLoaded(string.Empty))
			{
				AsSoundManager.getInstance().playSe(125, 1f, 2, 0);
				this._popInStayOutWindow.openWindow();
				this._bSeInformation = true;
			}
		}
		else if (!this._popInStayOutWindow.control())
		{
			if (this._popInStayOutWindow != null)
			{
				this._popInStayOutWindow.release();
			}
			this._popInStayOutWindow = null;
			this._VM.wakeup(null);
			this._activeCommand = _DISABLE_COMMAND;
		}
		return true;
	}

	/// <summary>
	/// Returns the profile's current gold without change.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_GETGOLD(ArrayList aArg)
	{
		int gold = ProfileSystem.m_profileUser.m_gold;
		return EventScriptReturnObject.CreateInteger(gold);
	}

	private bool _commandExecute_CMD_GETGOLD()
	{
		return true;
	}

	/// <summary>
	/// Adds a signed amount to the profile's gold and clamps the total between 0 and 99999999.
	/// </summary>
	private EventScriptReturnObject _commandCallBack_CMD_ADDGOLD(ArrayList aArg)
	{
		// For example, gold 100 plus -250 gives -150 and is stored as 0, and gold 99999990 plus 50
		// is stored as 99999999.
		int num = ZnUtils.limit(ProfileSystem.m_profileUser.m_gold + AScomp.toInt(AScomp.shift(aArg)), 0, 99999999);
		ProfileSystem.m_profileUser.m_gold = num;
		return null;
	}

	private bool _commandExecute_CMD_ADDGOLD()
	{
		return true;
	}

	/// <summary>
	/// Asks the server about a period and resumes the script with its integer result. Each argument
	/// is a year/month/day-hour:minute string, split on '-', then '/' and ':'.
	/// </summary>
	private EventScriptReturnObject _commandCallback_CMD_CHECKPERIOD(ArrayList aArg)
	{
		string[] startParts = AScomp.toString(aArg[0]).Split(new char[]
		{
			'-'
		});
		string[] endParts = AScomp.toString(aArg[1]).Split(new char[]
		{
			'-'
		});
		string[] startDate = AScomp.toString(startParts[0]).Split(new char[]
		{
			'/'
		});
		string[] endDate = AScomp.toString(endParts[0]).Split(new char[]
		{
			'/'
		});
		string[] startTime = AScomp.toString(startParts[1]).Split(new char[]
		{
			':'
		});
		string[] endTime = AScomp.toString(endParts[1]).Split(new char[]
		{
			':'
		});
		DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		// The seconds field is always 0, so only minute precision reaches the server.
		DateTime start = new DateTime(AScomp.toInt(startDate[0]), AScomp.toInt(startDate[1]), AScomp.toInt(startDate[2]), AScomp.toInt(startTime[0]), AScomp.toInt(startTime[1]), 0);
		DateTime end = new DateTime(AScomp.toInt(endDate[0]), AScomp.toInt(endDate[1]), AScomp.toInt(endDate[2]), AScomp.toInt(endTime[0]), AScomp.toInt(endTime[1]), 0);
		// Ticks since the Unix epoch are divided by 10,000,000 to get whole seconds, then a fixed
		// 32400 seconds is subtracted. An input exactly 32400 seconds after the epoch therefore
		// sends 0.
		long startSec = (start.Ticks - epoch.Ticks) / 10000000L - 32400L;
		long endSec = (end.Ticks - epoch.Ticks) / 10000000L - 32400L;
		// The seconds are cast to uint for the request. No _activeCommand is set, because the
		// reply callback wakes the VM.
		NetMediator.getInstance().request(new NetTaskCheckPeriod(new ZnCallback.NetResultCallback(this._cbCMD_CHECKPERIOD_REQUEST), (uint)startSec, (uint)endSec));
		this._VM.sleep();
		return null;
	}

	/// <summary>
	/// Wakes the script with the reply's "result" field converted to an integer.
	/// </summary>
	private void _cbCMD_CHECKPERIOD_REQUEST(NetResult res)
	{
		this._VM.wakeup(EventScriptReturnObject.CreateInteger(AScomp.toInt(res.data["result"])));
	}

	private bool _commandExecute_CMD_CHECKPERIOD()
	{
		return true;
	}

	/// <summary>
	/// Shows a trailer message on priority layer 5, built from the first argument. It sleeps under
	/// id 343, where the executor only drives the trailer and the completion callback resumes the
	/// script.
	/// </summary>
	private EventScriptReturnObject _commandCallback_CMD_TRAILERMESSAGE(ArrayList aArg)
	{
		Sprite priority = ProcessMain.getInstance().getPriority(5);
		this._trailer = new EventTrailerMessage(priority, AScomp.toString(aArg[0]), new ZnCallback.DefaultCallback(this._cbTRAILERMESSAGE));
		this._VM.sleep();
		this._activeCommand = 343;
		return null;
	}

	/// <summary>
	/// Clears the active id before releasing the trailer and waking the VM, so control() has no
	/// executor left to call with a null trailer.
	/// </summary>
	private void _cbTRAILERMESSAGE()
	{
		this._activeCommand = _DISABLE_COMMAND;
		this._trailer.release();
		this._trailer = null;
		this._VM.wakeup(null);
	}

	/// <summary>
	/// Keeps the trailer animating each tick. The null check covers the tick after the completion
	/// callback has cleared it.
	/// </summary>
	private bool _commandExecute_CMD_TRAILERMESSAGE()
	{
		if (this._trailer != null)
		{
			this._trailer.control();
		}
		return true;
	}

	/// <summary>
	/// Sentinel for "no polled wait". control() compares against it before indexing, since -1 is
	/// not a valid table index.
	/// </summary>
	private const int _DISABLE_COMMAND = -1;

	private const string _WAITCLICK_CBNAME = "ScriptCommand CMD_WAITCLICK";

	private EventScriptVM _VM;

	/// <summary>
	/// Executor table indexed by command id, filled once in the constructor.
	/// </summary>
	private EventScriptInternalCommand.InternalFunc[] _aInternalCommand;

	/// <summary>
	/// Command id whose executor control() calls each tick, or _DISABLE_COMMAND. Only one value is
	/// held, so starting a second polled wait replaces the first.
	/// </summary>
	private int _activeCommand;

	private int _pairingCallValue;

	private bool _bPairingCallRequest;

	private int _processChangeValue;

	private bool _bProcessChangeRequest;

	/// <summary>
	/// Arguments saved by a waiting command for its executor. It is shared by every such command,
	/// so only the most recent wait's arguments are kept.
	/// </summary>
	private ArrayList _aArg;

	/// <summary>
	/// Target frame count shared by WAIT and EQUESTMESSAGE, in the same units that
	/// ASutil.GetProgressFrame reports.
	/// </summary>
	private int _waitFrameValue;

	private int _waitFrameCount;

	/// <summary>
	/// Set by the quest message window's click delegate and read by its executor to allow the
	/// close.
	/// </summary>
	private bool _bWindowClick;

	private bool _bWindowCloseCallDone;

	private int _playSeNo;

	private bool _bSePlayCallDone;

	/// <summary>
	/// Reply flag shared by EQUESTSENDACCEPTPROTOCOL, EQUESTDETAILTASK and SENDTUTORIALOFF. Each
	/// sets it false before issuing its own request.
	/// </summary>
	private bool _bRecieve;

	private Hashtable _oLocalFlag;

	private WindowYesNoWindow _yesnoWindow;

	private WindowMenu _selectWindow;

	private CharaWnd _equestMessageWnd;

	private QuestDetailWindow _questDetailWindow;

	/// <summary>
	/// List of esicArrayData created by CREATEARRAY. It is replaced with a new empty list by
	/// reset().
	/// </summary>
	private ArrayList _aArray;

	private TutorialGuideWindow _tutorialGuideWindow;

	/// <summary>
	/// Phase flag shared by the tutorial guide and pop-in window commands: false while waiting to
	/// open, true while the window runs.
	/// </summary>
	private bool _bSeInformation;

	private PopInStayOutWindow _popInStayOutWindow;

	private EventTrailerMessage _trailer;

	/// <summary>
	/// Executor signature. control() ignores the returned bool; only _activeCommand and the wakeup
	/// call decide when a wait ends.
	/// </summary>
	private delegate bool InternalFunc();

	/// <summary>
	/// A numbered list of script values created by CREATEARRAY. Lookups go by m_id, and the stored
	/// list is a private copy of the creating arguments.
	/// </summary>
	private class esicArrayData
	{
		public esicArrayData(int id, ArrayList aArg)
		{
			this._id = id;
			// ArrayList.Clone makes a shallow copy, so the element objects are shared but the list
			// itself is independent.
			this._aArray = (aArg.Clone() as ArrayList);
		}

		public int m_id
		{
			get
			{
				return this._id;
			}
		}

		public ArrayList m_aArray
		{
			get
			{
				return this._aArray;
			}
		}

		public int indexOf(int num)
		{
			return AScomp.indexOf(this._aArray, num);
		}

		public int length()
		{
			return this._aArray.Count;
		}

		/// <summary>
		/// getNum converts the element with AScomp.toInt, and setNum stores a boxed int in its
		/// place.
		/// </summary>
		public int getNum(int index)
		{
			return AScomp.toInt(this._aArray[index]);
		}

		public void setNum(int index, int num)
		{
			this._aArray[index] = num;
		}

		private int _id;

		private ArrayList _aArray;
	}
}
