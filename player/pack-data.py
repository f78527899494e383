#!/usr/bin/env python3
"""Builds the client's embedded resources under 001_GooglePlayGames/Resources from their sources,
as the project's build put them into the app (run it after changing a data file):

- every Resources/bin/**/*.xml (the data files, plain XML) is written beside itself as
  <name>.xml.bytes in the embedded form that ResourceLoader.createXml reads back
  (PackFileLoader.decompressXml): deflated, then with WWWLoader.swapPow2's byte swap;
- every sound file named in sound/SoundData.xml gets a bank under Resources/Sound/ (a short
  silent RIFF WAVE: there are no sound assets; the sound engine's stand-in plays it);
- the images that the client loads from its embedded resources (the notice shown at boot,
  Png/notes/notes.png, the PNGs named by a path in the code or by the item data, and the character
  icons of parameter/IconList.xml under bin/UserSymbol/symbol_L/) are blank:
  there is no art. Each is stored as the client reads it back (ResourceLoader.createBitmap), with
  WWWLoader.swapPow2's byte swap; the notice is the size of the screen;
- every Resources/bin/quest/script/mb<id>.es (an event script's plain source) is compiled to
  mb<id>.mbb.bytes in the form that EventScriptByteCode reads (see compile_script);
- each area of map/world_list.xml gets an empty Resources/Map/<name>.prefab (there is no 3D art:
  the engine's stand-in loads a prefab as a blank object);
- Resources/embeds.xml lists what is embedded (EmbedResources): the data files, the scripts, the sound banks,
  the blank images, and the SWF files that the client's code names by a fixed path and the data
  names (monsters, character windows). SWF art is not shipped: a missing symbol loads as a blank
  clip.
"""
import os, re, struct, sys, zlib

ROOT = os.path.abspath(os.path.join(os.path.dirname(__file__), ".."))
DATA = os.path.join(ROOT, "001_GooglePlayGames")
RES = os.path.join(DATA, "Resources")
SRC = os.path.join(DATA, "src")


# Art that the game server's content names (areas' camp images, camp icons): not in the client's data.
SERVER_ART = ["map/AreaMap/areaMapCamp.swf", "map/AreaMap/icon/town01.swf", "map/AreaMap/icon/camp01.swf",
	"Event/Bg/EventBG_ItemShop001.swf", "Event/Bg/EventBG_Church001.swf", "Event/Bg/Pub.swf", "Event/Bg/EventBG_Inn001.swf",
	"Event/Bg/EventBG_Bar001.swf", "Event/Chr/Merchant.swf", "Event/Chr/Priest.swf", "Event/Chr/Bartender.swf",
	"Event/Chr/Innkeeper.swf", "Event/Chr/Arakure.swf"]


def swap_pow2(buf):
	"""WWWLoader.swapPow2: swaps the bytes at 2^k and 2^(k+1) for k = 1, 3, 5, ..."""
	step = 1
	while True:
		p0, p1 = 2 ** step, 2 ** (step + 1)
		if len(buf) <= p1:
			break
		buf[p0], buf[p1] = buf[p1], buf[p0]
		step += 2


def pack_xml(path):
	raw = open(path, "rb").read()
	c = zlib.compressobj(9, zlib.DEFLATED, -15)
	buf = bytearray(c.compress(raw) + c.flush())
	swap_pow2(buf)
	open(path + ".bytes", "wb").write(bytes(buf))


def silent_wave(seconds=0.1, rate=8000):
	data = bytes([128]) * int(seconds * rate)
	fmt = struct.pack("<HHIIHH", 1, 1, rate, rate, 1, 8)
	body = b"WAVE" + b"fmt " + struct.pack("<I", len(fmt)) + fmt + b"data" + struct.pack("<I", len(data)) + data
	return b"RIFF" + struct.pack("<I", len(body)) + body


def blank_png(width, height):
	"""A fully transparent RGBA image."""
	def chunk(kind, data):
		return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data) & 0xffffffff)
	rows = b"".join(b"\0" + bytes(4 * width) for _ in range(height))
	return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 6, 0, 0, 0))
		+ chunk(b"IDAT", zlib.compress(rows, 9)) + chunk(b"IEND", b""))


def embed_swf_name(path):
	"""EmbedResources.convSwfPathToEmbedSwfPath."""
	last = path.split("/")[-1]
	return path.replace(last, path.replace("/", "_"))


# Event scripts. A source holds statements, one a line or more, each ending with ';':
#   NAME(arg, ...);                   a command of EventScriptInternalCommand (its _CMD_ name), or one
#                                     that a screen registers (ScriptCommand.CMD_NAME, as the bar's 317)
#   i1 = expr;  s1 = expr;            an integer or string register takes a value
#   if (expr) { ... } else { ... }    (else is optional)
#   return expr;  exit;
# Expressions: numbers (-1), "strings", i0..i255, s0..s255, NAME(args) (its answer), ( ), ! * / % + -
# < > <= >= == != & ^ | && ||. An argument may be msg(a, b, ...): the texts and numbers joined.
# '#' starts a comment. The compiled file: the header ("MBS ", the offset of the list of sound
# effects to load, two zero words), the statements, and that list (a count byte, then words).
OPERATORS = [("||", 11), ("&&", 10), ("|", 7), ("^", 8), ("&", 6), ("==", 12), ("!=", 13),
	("<=", 16), (">=", 17), ("<", 14), (">", 15), ("+", 1), ("-", 2), ("*", 3), ("/", 4), ("%", 5)]
PRECEDENCE = {11: 1, 10: 2, 7: 3, 8: 4, 6: 5, 12: 6, 13: 6, 14: 7, 15: 7, 16: 7, 17: 7, 1: 8, 2: 8, 3: 9, 4: 9, 5: 9}
TOKEN = re.compile(r'\s*(?:(#[^\n]*)|("(?:[^"\\]|\\.)*")|([0-9]+)|([A-Za-z_][A-Za-z0-9_]*)|(\|\||&&|==|!=|<=|>=|[-+*/%<>&|^!=(){};,]))', re.S)


def script_commands():
	text = open(os.path.join(SRC, "EventScriptInternalCommand.cs"), encoding="utf-8-sig").read()
	commands = {name: int(code) for code, name in re.findall(r'registerInternalCommandCallBack\(([0-9]+)u, [^;]*_CMD_([A-Z0-9_]+)\)', text)}
	screens = open(os.path.join(SRC, "ScriptCommand.cs"), encoding="utf-8-sig").read()
	for name, code in re.findall(r'const int CMD_([A-Z0-9_]+) = ([0-9]+);', screens):
		commands.setdefault(name, int(code))
	return commands


class ScriptCompiler:
	def __init__(self, source, commands):
		self.tokens = []
		pos = 0
		while pos < len(source):
			m = TOKEN.match(source, pos)
			if m is None or m.end() == pos:
				if source[pos:].strip() == "":
					break
				raise SyntaxError("cannot read: " + source[pos:pos + 20])
			pos = m.end()
			if m.group(1) is None:
				kind = [k for k in (2, 3, 4, 5) if m.group(k) is not None][0]
				self.tokens.append((kind, m.group(kind)))
		self.at = 0
		self.commands = commands
		self.code = bytearray()

	def peek(self, value=None):
		if self.at >= len(self.tokens):
			return None
		token = self.tokens[self.at]
		return token if value is None or token[1] == value else None

	def take(self, value=None):
		token = self.peek()
		if token is None or (value is not None and token[1] != value):
			raise SyntaxError("expected %s, found %s" % (value, token and token[1]))
		self.at += 1
		return token

	def word(self, value):
		self.code += struct.pack("<H", value)

	def statements(self, end=None):
		while self.peek() is not None and not (end and self.peek(end)):
			self.statement()

	def statement(self):
		kind, value = self.peek()
		if value == "if":
			# IF jumps when its condition holds, so the condition is turned round: not (expr)
			# jumps past the then-part, whose end jumps past the else-part.
			self.take()
			self.take("(")
			self.word(1)
			self.expression()
			self.code.append(9)
			self.take(")")
			self.code.append(26)
			self.word(2)
			to_else = len(self.code)
			self.code += bytes(4)
			self.block()
			self.word(2)
			to_end = len(self.code)
			self.code += bytes(4)
			struct.pack_into("<I", self.code, to_else, len(self.code))
			if self.peek("else"):
				self.take()
				if self.peek("if"):
					self.statement()
				else:
					self.block()
			struct.pack_into("<I", self.code, to_end, len(self.code))
			return
		if value == "exit":
			self.take()
			self.take(";")
			self.word(4)
			return
		if value == "return":
			self.take()
			self.word(3)
			self.expression()
			self.code.append(26)
			self.take(";")
			return
		if kind == 4 and value in self.commands and not re.match(r"[is][0-9]+$", value):
			self.take()
			self.word(self.commands[value])
			self.arguments()
			self.take(";")
			return
		self.word(0)
		self.expression()
		self.code.append(26)
		self.take(";")

	def block(self):
		self.take("{")
		self.statements("}")
		self.take("}")

	def arguments(self):
		self.take("(")
		args = []
		while not self.peek(")"):
			start = len(self.code)
			if self.peek("msg"):
				self.take()
				self.take("(")
				self.code.append(24)
				while not self.peek(")"):
					self.operand()
					if not self.peek(")"):
						self.take(",")
				self.take(")")
			else:
				self.expression()
			self.code.append(26)
			args.append(bytes(self.code[start:]))
			del self.code[start:]
			if not self.peek(")"):
				self.take(",")
		self.take(")")
		self.word(len(args))
		for arg in args:
			self.code += arg

	def operand(self):
		kind, value = self.take()
		if kind == 2:
			text = re.sub(r'\\(.)', lambda m: "\n" if m.group(1) == "n" else m.group(1), value[1:-1])
			self.code.append(20)
			self.code += text.encode("utf-8") + b"\0"
		elif kind == 3:
			self.code.append(19)
			self.code += struct.pack("<i", int(value))
		elif kind == 4 and re.match(r"[is][0-9]+$", value):
			self.code.append(21 if value[0] == "i" else 22)
			self.code.append(int(value[1:]))
		elif kind == 4 and value in self.commands:
			self.code.append(23)
			self.word(self.commands[value])
			self.arguments()
		elif value == "(":
			self.expression()
			self.take(")")
		elif value == "-" and self.peek() and self.peek()[0] == 3:
			self.code.append(19)
			self.code += struct.pack("<i", -int(self.take()[1]))
		elif value == "!":
			self.operand()
			self.code.append(9)
		else:
			raise SyntaxError("unexpected " + value)

	def expression(self):
		if self.peek() and re.match(r"[is][0-9]+$", self.peek()[1]) and self.at + 1 < len(self.tokens) and self.tokens[self.at + 1][1] == "=":
			self.operand()
			self.take("=")
			self.expression()
			self.code.append(0)
			return
		self.binary(1)

	def binary(self, level):
		self.operand()
		while True:
			token = self.peek()
			op = dict(OPERATORS).get(token[1]) if token else None
			if op is None or PRECEDENCE[op] < level:
				return
			self.take()
			self.binary(PRECEDENCE[op] + 1)
			self.code.append(op)


def compile_script(source, commands):
	compiler = ScriptCompiler(source, commands)
	compiler.code = bytearray(16)
	compiler.statements()
	compiler.word(4)
	body = compiler.code
	struct.pack_into("<IIII", body, 0, 0x2053424D, len(body), 0, 0)
	return bytes(body) + b"\0"


def main():
	embeds = []
	# event scripts
	commands = script_commands()
	scripts = os.path.join(RES, "bin", "quest", "script")
	for f in sorted(os.listdir(scripts)) if os.path.isdir(scripts) else []:
		if f.endswith(".es"):
			name = f[:-3] + ".mbb"
			source = open(os.path.join(scripts, f), encoding="utf-8").read()
			open(os.path.join(scripts, name + ".bytes"), "wb").write(compile_script(source, commands))
			embeds.append("bin/quest/script/" + name)
	# data files
	for base, dirs, files in os.walk(os.path.join(RES, "bin")):
		dirs.sort()
		for f in sorted(files):
			if f.endswith(".xml"):
				full = os.path.join(base, f)
				pack_xml(full)
				embeds.append(os.path.relpath(full, RES).replace(os.sep, "/"))
	# sound banks
	sound = open(os.path.join(RES, "bin", "sound", "SoundData.xml"), encoding="utf-8").read()
	wave = silent_wave()
	for name in sorted(set(re.findall(r'fileName="([^"]+\.akb)"', sound))):
		bank = os.path.join(RES, "Sound", name + ".bytes")
		os.makedirs(os.path.dirname(bank), exist_ok=True)
		open(bank, "wb").write(wave)
		embeds.append("Sound/" + name)
	# art named by the code and the data
	art = set()
	for base, _, files in os.walk(SRC):
		for f in files:
			if f.endswith(".cs"):
				text = open(os.path.join(base, f), encoding="utf-8-sig", errors="replace").read()
				art.update(re.findall(r'"([A-Za-z0-9_]+(?:/[A-Za-z0-9_]+)*\.(?:swf|png))"', text))
				# a folder joined at run time with the class's own FILE ("main/" + FILE)
				for file in re.findall(r'\bstring FILE = "([A-Za-z0-9_]+\.swf)"', text):
					art.update(d + file for d in re.findall(r'"([A-Za-z0-9_]+/)" \+ FILE\b', text))
				# the how-to-play topics' pages, which TutorialGuideWindow loads from "Event/" + the list's swf
				for file in re.findall(r'\{"swf","([A-Za-z0-9_]+\.swf)"\}', text):
					art.discard(file)
					art.add("Event/" + file)
	params = os.path.join(RES, "bin", "parameter")
	monsters = open(os.path.join(params, "MonsterParameter.xml"), encoding="utf-8").read()
	art.update("Monster/" + s for s in re.findall(r'\bswf="([^"]+\.swf)"', monsters))
	# CarriageBase.getRegistFileNameArray: "Carriage/" + a cart part's swf; MonsterCommon: "Skill/" + a skill's or trait's swf
	carts = open(os.path.join(RES, "bin", "item", "item_cart.xml"), encoding="utf-8").read()
	art.update("Carriage/" + s for s in re.findall(r'\bswf="([^"]+\.swf)"', carts))
	for f in ("SkillParameter.xml", "TraitParameter.xml"):
		skills = open(os.path.join(params, f), encoding="utf-8").read()
		art.update("Skill/" + s for s in re.findall(r'\bswf="([^"]+\.swf)"', skills))
	chara = open(os.path.join(params, "CharaWndId.xml"), encoding="utf-8").read()
	art.update("Event/Chr/" + s for s in re.findall(r'name="([^"]+\.swf)"', chara))
	for f in sorted(os.listdir(os.path.join(RES, "bin", "item"))):
		if f.endswith(".xml"):
			items = open(os.path.join(RES, "bin", "item", f), encoding="utf-8").read()
			# ProfileItemDataManager: "item/Icon/" + icon + "s.png"
			art.update("item/Icon/%ss.png" % s for s in re.findall(r'\bicon="([^"]+)"', items))
	# each area of the world list: its 3D map prefab and its mini map (AreaMap._stepLoading); the prefab
	# is an empty file under Resources/Map (where the map preview tool lists them), as there is no art:
	# the engine's stand-in loads it as a blank object
	worlds = open(os.path.join(RES, "bin", "map", "world_list.xml"), encoding="utf-8").read()
	os.makedirs(os.path.join(RES, "Map"), exist_ok=True)
	for name in re.findall(r'\bname="([^"]+)"', worlds):
		embeds.append("Map/%s.prefab" % name)
		open(os.path.join(RES, "Map", name + ".prefab"), "wb").close()
		art.add("map/miniAreaMap/%s.swf" % name)
	# the art that the server's area content names (stubs/GameServer/ServerAreaMap.cs)
	art.update(SERVER_ART)
	# character icons (CharacterIconTable.m_characterBigIconPath + the icon's fileName): "bin/" paths
	icons = open(os.path.join(params, "IconList.xml"), encoding="utf-8").read()
	art.update("bin/UserSymbol/symbol_L/" + s for s in re.findall(r'\bfileName="([^"]+)"', icons))
	blank = blank_png(16, 16)
	for name in sorted(art):
		if name.startswith(("Swf/", "Png/")):
			name = name[4:]
		if name.endswith(".swf"):
			embeds.append(embed_swf_name("Swf/" + name))
		elif "/" in name:
			# a whole path, not a piece of a name put together at run time
			image = bytearray(blank_png(1024, 576) if name == "notes/notes.png" else blank)
			swap_pow2(image)
			folder = "" if name.startswith("bin/") else "Png/"
			path = os.path.join(RES, folder + name + ".bytes")
			os.makedirs(os.path.dirname(path), exist_ok=True)
			open(path, "wb").write(bytes(image))
			embeds.append(folder + name)
	lines = ["<embeds>"] + ['\t<e n="%s"/>' % e.upper() for e in embeds] + ["</embeds>"]
	open(os.path.join(RES, "embeds.xml"), "w", encoding="utf-8").write("\n".join(lines) + "\n")
	print("%d embedded resources" % len(embeds))


if __name__ == "__main__":
	sys.exit(main())
