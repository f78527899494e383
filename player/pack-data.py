#!/usr/bin/env python3
"""Builds the client's embedded resources under 001_GooglePlayGames/Resources from their sources,
as the project's build put them into the app (run it after changing a data file):

- every Resources/bin/**/*.xml (the data files, plain XML) is written beside itself as
  <name>.xml.bytes in the embedded form that ResourceLoader.createXml reads back
  (PackFileLoader.decompressXml): deflated, then with WWWLoader.swapPow2's byte swap;
- every sound file named in sound/SoundData.xml gets a bank under Resources/Sound/ (a short
  silent RIFF WAVE: there are no sound assets; the sound engine's stand-in plays it);
- the images that the client loads from its embedded resources (the notice shown at boot,
  Png/notes/notes.png, and the PNGs named by a path in the code or by the item data) are blank:
  there is no art. Each is stored as the client reads it back (ResourceLoader.createBitmap), with
  WWWLoader.swapPow2's byte swap; the notice is the size of the screen;
- Resources/embeds.xml lists what is embedded (EmbedResources): the data files, the sound banks,
  the blank images, and the SWF files that the client's code names by a fixed path and the data
  names (monsters, character windows). SWF art is not shipped: a missing symbol loads as a blank
  clip.
"""
import os, re, struct, sys, zlib

ROOT = os.path.abspath(os.path.join(os.path.dirname(__file__), ".."))
DATA = os.path.join(ROOT, "001_GooglePlayGames")
RES = os.path.join(DATA, "Resources")
SRC = os.path.join(DATA, "src")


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


def main():
	embeds = []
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
			path = os.path.join(RES, "Png", name + ".bytes")
			os.makedirs(os.path.dirname(path), exist_ok=True)
			open(path, "wb").write(bytes(image))
			embeds.append("Png/" + name)
	lines = ["<embeds>"] + ['\t<e n="%s"/>' % e.upper() for e in embeds] + ["</embeds>"]
	open(os.path.join(RES, "embeds.xml"), "w", encoding="utf-8").write("\n".join(lines) + "\n")
	print("%d embedded resources" % len(embeds))


if __name__ == "__main__":
	sys.exit(main())
