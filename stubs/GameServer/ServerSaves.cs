// Stands in for the game's server, which is not rebuilt: its players kept in a folder across its own
// restarts (GameServer.exe PORT FOLDER), so that a client that starts again with its saved login is
// the same player. The players are written after each request that reaches them and read at start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public partial class GameServer
{
	public const string PLAYERS_FILE = "players.bin";

	private string _saves;

	private string _playersPath { get { return Path.Combine(_saves, PLAYERS_FILE); } }

	private void _loadPlayers()
	{
		if (_saves == null || !File.Exists(_playersPath)) {
			return;
		}
		using (FileStream file = File.OpenRead(_playersPath)) {
			_players = (Dictionary<string, ServerPlayer>)_formatter().Deserialize(file);
		}
		foreach (ServerPlayer player in _players.Values) {
			player.m_aMonster.ForEach(m => ServerPlayer.keepMonsterId(m.m_id));
		}
		Console.WriteLine("GameServer: " + _players.Count + " players read from " + _playersPath);
	}

	private void _savePlayers()
	{
		if (_saves == null) {
			return;
		}
		Directory.CreateDirectory(_saves);
		string temp = _playersPath + ".new";
		using (FileStream file = File.Create(temp)) {
			_formatter().Serialize(file, _players);
		}
		File.Copy(temp, _playersPath, true);
		File.Delete(temp);
	}

	private static BinaryFormatter _formatter()
	{
		return new BinaryFormatter { SurrogateSelector = new _FieldsSelector() };
	}

	// The server's own state classes are written field by field, marked serializable or not.
	private class _FieldsSelector : ISurrogateSelector, ISerializationSurrogate
	{
		public void ChainSelector(ISurrogateSelector selector) { }

		public ISurrogateSelector GetNextSelector() { return null; }

		public ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
		{
			selector = this;
			if (type.Assembly == typeof(GameServer).Assembly && type.IsClass && !type.IsSerializable) {
				return this;
			}
			selector = null;
			return null;
		}

		private static List<FieldInfo> _fields(Type type)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			}
			return fields;
		}

		public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
		{
			foreach (FieldInfo field in _fields(obj.GetType())) {
				info.AddValue(field.DeclaringType.Name + "." + field.Name, field.GetValue(obj), field.FieldType);
			}
		}

		public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			foreach (FieldInfo field in _fields(obj.GetType())) {
				try {
					field.SetValue(obj, info.GetValue(field.DeclaringType.Name + "." + field.Name, field.FieldType));
				} catch (SerializationException) {
					// A field that the saved player did not have yet keeps its default.
				}
			}
			return obj;
		}
	}
}
