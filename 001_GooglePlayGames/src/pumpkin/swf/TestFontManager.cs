/*
 * Keeps one shared set of characters used by the text fields and a queue of fields waiting to
 * draw, reached through the static g_FontManager. addText ignores text until setTTFFont is called,
 * and it appends only unseen characters and sets the change flag. render first asks the font to
 * put all stored characters into its texture at the set size, then draws each queued field and
 * empties the queue.
 */
using UnityEngine;
using System.Collections;

namespace pumpkin.swf
{
    public class TestFontManager
    {
        protected Font _font;

        private int _size;
        /// <summary>
        /// Only grows; characters are never removed.
        /// </summary>
        private string _textStore;

        private bool _bChange;
        ArrayList _aRenderData;

        public bool m_bChange {
            get {
                return _bChange;
            }
        }

        public TestFontManager()
        {
            _textStore = string.Empty;
            _bChange = false;
            _aRenderData = new ArrayList();
        }

        public static TestFontManager g_FontManager = new TestFontManager();

        public void setTTFFont(Font font , int size)
        {
            _font = font;
            _size = size;
        }

        public void addText( string text)
        {
            if (_font != null)
            {
                int length = _textStore.Length;

                for (int i = 0; i < text.Length; ++i)
                {
                    char str = text[i];

                    if (_textStore.IndexOf(str) == -1)
                    {
                        _textStore += str;
                    }

                }

                if (_textStore.Length != length)
                {
                    _bChange = true;
                }
            }


        }

        public void addRender(TestBitmapTextField textField)
        {
            // A field already queued is not added again, so it draws once per render.
            if (_isRenderData(textField))
                return;

            _aRenderData.Add(textField);
        }


        bool _isRenderData(TestBitmapTextField textField)
        {
            for(int i = 0; i < _aRenderData.Count; ++i)
            {
                if (textField == _aRenderData[i])
                    return true;
            }
            return false;
        }
        public void render()
        {
            if (_bChange)
            {
                // A single request for every stored character, made before any field draws.
                _font.RequestCharactersInTexture(_textStore, _size);
                _bChange = false;
            }
            //text render
            for (int i = 0; i < _aRenderData.Count; ++i)
            {
                TestBitmapTextField textField = _aRenderData[i] as TestBitmapTextField;
             
                textField.render();
            }
            _aRenderData.Clear();
        }

    }
}
