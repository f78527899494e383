// Stands in for SeadBridge, the scene component that bridges the game to its native sound
// engine (sound banks, sound instances, volume and fades). There is no audio device: the bridge
// keeps the banks it is given, the sounds made from them, what each one is playing, from where
// and at what volume, on the engine clock (Time.time, held while the application is paused).
// A bank that is a RIFF WAVE file gives its sounds their length and, from a "smpl" chunk, a loop;
// a sound of any other bank plays until it is stopped.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SeadBridge : MonoBehaviour
{
	private class Bank
	{
		public byte[] data;
		public int lengthMs;		// 0: not known
		public bool bLoop;
		public int loopStartMs;
		public int loopEndMs;
	}

	private class Sound
	{
		public int bankId;
		public float volume = 1.0f;		// the volume asked for
		public bool bPlaying;
		public int startPointMs;		// position when play started
		public int startTimeMs;			// engine clock when play started
		public int fadeInMs;
		public bool bStopping;
		public int stopPointMs;			// position when a fading stop began
		public int stopTimeMs;			// engine clock when a fading stop began
		public int fadeOutMs;
	}

	private bool _bInitialized = false;
	private int _nextBankId = 0;
	private int _nextSoundId = 0;
	private Dictionary<int, Bank> _banks = new Dictionary<int, Bank>();
	private Dictionary<int, Sound> _sounds = new Dictionary<int, Sound>();
	private bool _bPaused = false;
	private int _pausedAtMs = 0;
	private int _pausedTotalMs = 0;

	public bool m_bInitialized { get { return _bInitialized; } }
	public bool m_bPaused { get { return _bPaused; } }

	public bool InitializePlugin()
	{
		_bInitialized = true;
		return true;
	}

	/// <summary>Keeps a bank; its id, or -1 when the data is empty or the engine is not running.</summary>
	public int RegisterBank(byte[] data)
	{
		if (!_bInitialized || data == null || data.Length == 0) {
			return -1;
		}
		Bank bank = new Bank();
		bank.data = data;
		_readWave(bank);
		int bankId = _nextBankId++;
		_banks[bankId] = bank;
		return bankId;
	}

	/// <summary>Drops a bank; its sounds stop at once.</summary>
	public void ReleaseBank(int bankId)
	{
		if (!_banks.Remove(bankId)) {
			return;
		}
		List<int> ids = new List<int>();
		foreach (KeyValuePair<int, Sound> pair in _sounds) {
			if (pair.Value.bankId == bankId) {
				ids.Add(pair.Key);
			}
		}
		foreach (int id in ids) {
			_sounds.Remove(id);
		}
	}

	/// <summary>A new, silent sound of the bank; its id, or -1 for an unknown bank.</summary>
	public int CreateSound(int bankId)
	{
		if (!_bInitialized || !_banks.ContainsKey(bankId)) {
			return -1;
		}
		Sound sound = new Sound();
		sound.bankId = bankId;
		int soundId = _nextSoundId++;
		_sounds[soundId] = sound;
		return soundId;
	}

	public void setVolume(int soundId, float volume)
	{
		Sound sound = _find(soundId);
		if (sound != null) {
			sound.volume = volume;
		}
	}

	public void play(int soundId, int startMs)
	{
		_start(soundId, startMs, 0);
	}

	/// <summary>Plays from startMs, the volume rising from 0 to volume over fadeMs.</summary>
	public void fadeIn(int soundId, int fadeMs, float volume, int startMs)
	{
		Sound sound = _start(soundId, startMs, fadeMs);
		if (sound != null) {
			sound.volume = volume;
		}
	}

	/// <summary>
	/// Stops the sound: at once, or with the volume falling to 0 over fadeMs. While it fades the
	/// position reads as where the stop began.
	/// </summary>
	public void stop(int soundId, int fadeMs = 0)
	{
		Sound sound = _find(soundId);
		if (sound == null) {
			return;
		}
		if (fadeMs <= 0 || !sound.bPlaying) {
			_sounds.Remove(soundId);
			return;
		}
		if (sound.bStopping) {
			return;
		}
		sound.stopPointMs = _position(sound);
		sound.stopTimeMs = _now();
		sound.fadeOutMs = fadeMs;
		sound.bStopping = true;
	}

	/// <summary>True while the sound is made and not yet ended or stopped.</summary>
	public bool isExist(int soundId)
	{
		return _find(soundId) != null;
	}

	public bool isPlaying(int soundId)
	{
		Sound sound = _find(soundId);
		return sound != null && sound.bPlaying;
	}

	/// <summary>Playing position in ms; 0 for a sound that does not exist.</summary>
	public int getPosition(int soundId)
	{
		Sound sound = _find(soundId);
		if (sound == null) {
			return 0;
		}
		return sound.bStopping ? sound.stopPointMs : _position(sound);
	}

	/// <summary>The volume the sound is heard at now, fades included; 0 for a sound that does not exist.</summary>
	public float getVolume(int soundId)
	{
		Sound sound = _find(soundId);
		if (sound == null || !sound.bPlaying) {
			return 0.0f;
		}
		float volume = sound.volume;
		int now = _now();
		if (sound.fadeInMs > 0) {
			int elapsed = now - sound.startTimeMs;
			if (elapsed < sound.fadeInMs) {
				volume *= (float)elapsed / sound.fadeInMs;
			}
		}
		if (sound.bStopping) {
			volume *= 1.0f - (float)(now - sound.stopTimeMs) / sound.fadeOutMs;
		}
		return volume;
	}

	/// <summary>The engine clock holds while the application is paused, and so do the sounds.</summary>
	public void ApplicationPause(bool bPause)
	{
		if (bPause == _bPaused) {
			return;
		}
		if (bPause) {
			_pausedAtMs = _clock();
		} else {
			_pausedTotalMs += _clock() - _pausedAtMs;
		}
		_bPaused = bPause;
	}

	public void ApplicationQuit()
	{
		_sounds.Clear();
		_banks.Clear();
		_bInitialized = false;
	}

	private Sound _start(int soundId, int startMs, int fadeInMs)
	{
		Sound sound = _find(soundId);
		if (sound == null) {
			return null;
		}
		sound.bPlaying = true;
		sound.bStopping = false;
		sound.startPointMs = startMs < 0 ? 0 : startMs;
		sound.startTimeMs = _now();
		sound.fadeInMs = fadeInMs;
		return sound;
	}

	/// <summary>The sound if it still exists; one that has ended is dropped here.</summary>
	private Sound _find(int soundId)
	{
		Sound sound;
		if (!_sounds.TryGetValue(soundId, out sound)) {
			return null;
		}
		if (sound.bPlaying) {
			int now = _now();
			Bank bank = _banks[sound.bankId];
			bool bEnded = false;
			if (sound.bStopping && now - sound.stopTimeMs >= sound.fadeOutMs) {
				bEnded = true;
			} else if (!bank.bLoop && bank.lengthMs > 0 && sound.startPointMs + (now - sound.startTimeMs) >= bank.lengthMs) {
				bEnded = true;
			}
			if (bEnded) {
				_sounds.Remove(soundId);
				return null;
			}
		}
		return sound;
	}

	private int _position(Sound sound)
	{
		if (!sound.bPlaying) {
			return sound.startPointMs;
		}
		int pos = sound.startPointMs + (_now() - sound.startTimeMs);
		Bank bank = _banks[sound.bankId];
		if (bank.bLoop) {
			int loopEnd = bank.loopEndMs > bank.loopStartMs ? bank.loopEndMs : bank.lengthMs;
			if (loopEnd > bank.loopStartMs && pos >= loopEnd) {
				pos = bank.loopStartMs + (pos - bank.loopStartMs) % (loopEnd - bank.loopStartMs);
			}
		}
		return pos;
	}

	private int _clock()
	{
		return (int)(Time.time * 1000.0f);
	}

	private int _now()
	{
		return (_bPaused ? _pausedAtMs : _clock()) - _pausedTotalMs;
	}

	/// <summary>Length and loop of a RIFF WAVE bank; other banks keep an unknown length.</summary>
	private static void _readWave(Bank bank)
	{
		byte[] d = bank.data;
		if (d.Length < 12 || _tag(d, 0) != "RIFF" || _tag(d, 8) != "WAVE") {
			return;
		}
		int sampleRate = 0;
		int byteRate = 0;
		long dataSize = -1;
		int pos = 12;
		while (pos + 8 <= d.Length) {
			string id = _tag(d, pos);
			int size = BitConverter.ToInt32(d, pos + 4);
			int body = pos + 8;
			if (size < 0) {
				break;
			}
			if (id == "fmt " && body + 12 <= d.Length) {
				sampleRate = BitConverter.ToInt32(d, body + 4);
				byteRate = BitConverter.ToInt32(d, body + 8);
			} else if (id == "data") {
				dataSize = Math.Min((long)size, (long)d.Length - body);
			} else if (id == "smpl" && body + 36 <= d.Length && sampleRate > 0) {
				int loops = BitConverter.ToInt32(d, body + 28);
				if (loops > 0 && body + 36 + 24 <= d.Length) {
					bank.bLoop = true;
					bank.loopStartMs = (int)(BitConverter.ToUInt32(d, body + 36 + 8) * 1000L / sampleRate);
					bank.loopEndMs = (int)(BitConverter.ToUInt32(d, body + 36 + 12) * 1000L / sampleRate);
				}
			}
			pos = body + size + (size & 1);
		}
		if (byteRate > 0 && dataSize >= 0) {
			bank.lengthMs = (int)(dataSize * 1000L / byteRate);
		}
	}

	private static string _tag(byte[] d, int offset)
	{
		return System.Text.Encoding.ASCII.GetString(d, offset, 4);
	}
}
