/**
 * ColorRGBA<BR>
 */
public class ColorRGBA{
	
	/** UnityのColor用 赤色. */
	public float r;
	/** UnityのColor用 緑色. */
	public float g;
	/** UnityのColor用 青色. */
	public float b;
	/** UnityのColor用 アルファ値. */
	public float a;

	/**
	 * コンストラクタ<BR>
	 * 引数で指定した値を初期値として保持.
	 */
	public ColorRGBA(float _r=1, float _g=1, float _b=1, float _a=1){
		r=_r;
		g=_g;
		b=_b;
		a=_a;
	}
	
	/** アルファ値（0-255）のbyte表記を返す */
	public int byte_a{
		get{
			// Scales the 0..1 component by 255 before conversion, so a=1 gives 255 and a=0 gives
			// 0.
			return AScomp.toInt(a*0xff);
		}
	}
	
	/** 赤色（0-255）のbyte表記を返す */
	public int byte_r{
		get{
			return AScomp.toInt(r*0xff);
		}
	}
	/** 緑色（0-255）のbyte表記を返す */
	public int byte_g{
		get{
			return AScomp.toInt(g*0xff);
		}
	}
	/** 青色（0-255）のbyte表記を返す */
	public int byte_b{
		get{
			return AScomp.toInt(b*0xff);
		}
	}

	/** RGBA値を一度に指定 */
	public void setCol(float _r, float _g, float _b, float _a){
		this.r=_r;
		this.g=_g;
		this.b=_b;
		this.a=_a;
	}
	
  //--- クローンを作成
  public ColorRGBA clone() {
    ColorRGBA info = new ColorRGBA(r,g,b,a);
    return info;
  }

  /*
   * 色情報。
   */
  public int RGB {
    get {
      // Adding -0x1000000 sets the top byte to 0xFF as a signed int, so for components in 0..1 the
      // alpha byte is opaque; r=1, g=0, b=0 gives 0xFFFF0000.
      return -0x1000000 + (this.byte_r<<16) + (this.byte_g<<8) + this.byte_b;
    }
  }

  /*
   * 色情報。
   */
  public int ARGB {
    get {
      return (this.byte_a<<24) + (this.byte_r<<16) + (this.byte_g<<8) + this.byte_b;
    }
  }

  /*
   * 混色
   */
  public void mul(ColorRGBA color) {
    // Multiplies component-wise in place, e.g. r 0.5 times 0.5 leaves 0.25; the argument is not
    // changed.
    r = r * color.r;
    g = g * color.g;
    b = b * color.b;
    a = a * color.a;
  }
}
