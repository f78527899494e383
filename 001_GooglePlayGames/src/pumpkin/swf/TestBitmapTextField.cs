/*
 * Draws a text field's characters from a Unity dynamic TTF font, and falls back to the base bitmap
 * drawing while no font is set. A text change registers its characters with the shared
 * TestFontManager.g_FontManager and queues the field there. The manager's render later calls
 * render on each queued field, which sets the size limits and calls _renderText. _renderText walks
 * the text, handling newlines, spaces, tabs, <color> tags, {…} runs and word wrap, and calls
 * _renderChar both to measure (draw false) and to draw. _renderChar draws each glyph through
 * drawUnityTTF, four offset copies in _guidColor and then one in the format color.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.text;
using pumpkin.events;


namespace pumpkin.swf
{
    public class TestBitmapTextField : BitmapTextField
    {

        /// <summary>
        /// Font set through setTTFfont. While it is null, _renderChar hands every character to the
        /// base bitmap drawing.
        /// </summary>
        protected Font _font;
        /// <summary>
        /// Last value of g_textureChangeCount seen by updateFrame. The format constructor sets -1,
        /// which differs from the static counter's starting 0, so the first updateFrame queues a
        /// render.
        /// </summary>
        protected int _textureChangeCount;
        /// <summary>
        /// Restored into m_Format.color at the start of every _renderText pass, so a &lt;color&gt;
        /// tag lasts only until the next render.
        /// </summary>
        protected Color _defaultColor;
        /// <summary>
        /// Color of the four offset copies drawn behind each glyph. _init sets it to black.
        /// </summary>
        protected Color _guidColor;


        /// <summary>
        /// TTF문자 Rect를 위한 매트릭스 설정 -90도
        /// </summary>
        private static float _charFlippMatrixRotation = - Angle.degreesToRadians(90); //아틀라스 생성할 때 -90도로 회전해서 생성되는 문제


        /// <summary>
        /// Leaves _defaultColor unset, so clone copies it over after construction.
        /// </summary>
        public TestBitmapTextField()
        {
            _init();
        }

        public TestBitmapTextField(TextFormat format)
        {
            _init();
            initWithTextFormat(format);

            _textureChangeCount = -1;
            _defaultColor = format.color;
        }

        public static string g_textureStore = string.Empty;
        /// <summary>
        /// Shared counter compared against each field's _textureChangeCount in updateFrame.
        /// Changing it makes every field queue a render on its next frame.
        /// </summary>
        public static int g_textureChangeCount = 0;

        protected void _init()
        {
            _font = null;
            // Scale used by drawUnityTTF. It is 1 except while a {…} run is drawn.
            _drawScale = 1;
            _guidColor = new Color(0, 0, 0);
        }

        public void setTTFfont(Font font)
        {
            _font = font;
        }

        public override void updateFrame(CEvent e)
        {
            base.updateFrame(e);

            // Only a changed counter queues a render; frames with no change do nothing extra.
            if (g_textureChangeCount != _textureChangeCount)
            {
                _textureChangeCount = g_textureChangeCount;

                renderText();
            }
        }

        protected override void _textChanged() 
        {
            // Adds the characters to the manager's store. The field is queued only while the
            // manager's flag is set, and that flag stays set from any new character until the
            // manager renders.
            TestFontManager.g_FontManager.addText(m_Text);
            if(TestFontManager.g_FontManager.m_bChange == true)
                TestFontManager.g_FontManager.addRender(this);
        }

        protected override void renderText()
        {
            // Queues the field instead of drawing now, so drawing waits for the manager's render,
            // after it has requested the glyphs.
            TestFontManager.g_FontManager.addRender(this);
        }

        /// <summary>
        /// 실제 Rendering
        /// </summary>
        public void render()
        {
            graphics.clear();

            if (multiline)
            {
                if (lineYPositions == null)
                {
                    lineYPositions = new List<float>();
                }

                lineYPositions.Clear();
                m_NumLines = 0;
            }
            else
            {
                m_NumLines = 1;
            }

            if (m_Cursor != null)
            {
                m_Cursor.visible = false;
            }

            // Limits come from the custom size when one is used, otherwise from the source width
            // and height.
            maxW = m_UseTextCustomSize ? m_CustomTextSize.x : (srcWidth);
            maxH = m_UseTextCustomSize ? m_CustomTextSize.y : (srcHeight);


            // A field under one pixel in either size clears its text and draws nothing.
            if (maxW < 1 || maxH < 1)
            {
                m_TextContainer.graphics.clear();
                return;
            }


            // Auto-scale Logic
            // FitSize(Auto-scale) is available for single-line text only
            if (m_Format.fitSize)
            {
                // Lays out once without wrapping to measure. It then looks up a font asset at the
                // scaled size, for example size 20 with scaleFactor 0.8 looks for size 16. If that
                // asset differs, it lays out again and measures again.
                _renderText(m_FontInfo, false);


                float scaleFactor = calcBoundsScaleFactor();


                BitmapFontAssetInfo fontInfo = MovieClipPlayer.findBitmapFontAssetInfoInSharedAssetsByFontName(m_Format.font, m_Format.size * scaleFactor, m_Format.bold, m_Format.italic, m_Format.filtersHash);

                if (fontInfo != m_FontInfo)
                {
                    _renderText(fontInfo, false);
                    scaleFactor = calcBoundsScaleFactor();
                }




                // When shrinking a centered field, the layout uses LEFT alignment. CENTER is then
                // put back, so the stored format is left unchanged.
                if (scaleFactor < 1 && m_Format.align == TextFieldAlign.CENTER)
                {
                    m_Format.align = TextFieldAlign.LEFT;
                    _renderText(fontInfo, false);

                    m_Format.align = TextFieldAlign.CENTER;
                }

                // The whole field is scaled, not the glyphs one by one.
                scaleX = scaleFactor;
                scaleY = scaleFactor;
            }
            else
            {
                // The normal path lays out with wrapping allowed.
                _renderText(m_FontInfo, true);
            }
        }

        protected override void _renderText(BitmapFontAssetInfo fontInfo, bool enableWrap)
        {

            m_Format.color = _defaultColor;

            m_TextContainer.graphics.clear();

            isFirstCharInLine = true;


            // Both assets must exist, and the metrics below are read from m_FontInfo even when
            // another fontInfo was passed.
            if (fontInfo == null || m_FontInfo == null)
            {
                return;
            }

            // For example, size 20 with letterSpacing 2 gives a space of 22, and a tab adds four
            // spaces, 88.
            spaceWidth = m_FontInfo.size + m_FontInfo.letterSpacing;


            bool wordWrap = m_Format.wordWrap;
            yPos = enableDeprecialtedTextWrapping ? 0 : defaultBitmapTextFieldPadding.y;

            if (wordWrap)
            {
                m_Format.charClip = true; // Should be enabled to use word-break
            }

            if (!multiline)
            {
                wordWrap = false; // Word-wrapping is available for multi-line textfield only
            }


            if (multiline)
            {
                // Lines are drawn only while the scroll is at 0. _renderChar turns drawing off
                // whenever this flag is false.
                m_LineInScrollV = (m_ScrollV == 0);
            }

            m_LineInScrollMaxV = true;

            if (!BitmapTextField.enableDeprecialtedTextWrapping)
            {
                m_TextContainer.x = BitmapTextField.defaultBitmapTextFieldPadding.x;
            }


            float lastX = 0;
            _initLineDropOPList();

            m_LastRenderedCharId = -1;


            for (int i = 0; i < m_Text.Length; i++)
            {
                // Once the next line would pass maxH plus the bleed, both flags are cleared. From
                // then on _renderChar draws nothing, though measuring goes on.
                if (yPos + lineH > maxH + maxHeightBleed && enableWrap && m_Format.charClip)
                {
                    m_LineInScrollMaxV = false;
                    m_LineInScrollV = false;
                }

                char chrData = m_Text[i];

                //nl 처리추가
                if (chrData == '\n')
                {
                    // A newline does nothing in a single-line field.
                    if (multiline)
                    {
                        lastX = _nextLine(lastX);
                    }
                }
                else if (chrData == ' ') //공백
                {
                    lastX += spaceWidth;
                }
                else if (chrData == '\t')
                {
                    lastX += spaceWidth * 4.0f;
                }
                else if (chrData == '<') //<color></color>처리추가
                {
                    // Reads up to the next '>'; an unclosed tag reads to the end of the text.
                    // Tag bodies other than "color" are skipped without effect.
                    string fontColor = string.Empty;
                    int j = i + 1;
                    for (; j < m_Text.Length && m_Text[j] != '>'; ++j)
                    {
                        fontColor += m_Text[j];
                    }

                    string[] subFontColor = fontColor.Split(' ');
              
                    switch (subFontColor[0].ToLower())
                    {
                        case "color":
                            // The second word is read as hex. For example, "<color FF8800>" gives
                            // r 255, g 136 and b 0, which is Color(1, 0.533, 0).
                            int n_color = Convert.ToInt32(subFontColor[1], 16);
                            int r = n_color >> 16 & 0xff;
                            int g = n_color >> 8 & 0xff;
                            int b = n_color  & 0xff;

                            m_Format.color = new Color((float)r / 255f, (float)g / 255f, (float)b / 255f);


                            break;
                    }

              
                    // This leaves i on the '>', and the loop's i++ moves past it.
                    i = j;
                }
                else if (chrData == '{')
                {
                    // Gathers the characters up to the next '}'. The run starts one space width to
                    // the left and is drawn at 0.4 scale.
                    string fontChecking = string.Empty;
                    int j = i + 1;
                    for (; m_Text[j] != '}'; ++j)
                    {
                        fontChecking += m_Text[j];
                    }

                    float lastX_bk = lastX - spaceWidth;
                    float yPos_bk = yPos;
                    _drawScale = 0.4f;
                    // For example, with size 20 the run is raised by 20*0.4/2 = 4, and each
                    // character advances 8.
                    yPos -= (m_FontInfo.size * _drawScale)/2;

                    for (int k = 0; k < fontChecking.Length; ++k)
                    {
                        char check_chrData = fontChecking[k];
                        _renderChar(lastX_bk, check_chrData, i, true);
                        lastX_bk += m_FontInfo.size * _drawScale;
                    }

                    _drawScale = 1;
                    // Scale and line position are restored, so text after the run draws normally.
                    yPos = yPos_bk;
                    i = j;
                }
                

                //하나의 문자
                else if (m_Format.charClip)
                {
                    // Without word wrap, a character is drawn only if its advance ends before
                    // maxW. For example, lastX 85 with size 20 gives 105, which passes maxW 100,
                    // so the character is dropped and lastX stays the same.
                    if (!wordWrap)
                    {
                        float tempX = _renderChar(lastX, chrData, i, false);
                        if (tempX < maxW)
                        {
                            lastX = _renderChar(lastX, chrData, i, true);
                        }

                        continue;
                    }


                    // 현재 줄에 단어 전체가 들어갈 수 있는지 계산하는 단계이다.
                    bool isFitToLine = true;


                    // Measures the word up to a space, a newline or '<'. With a font set, each
                    // character adds m_Format.size + letterSpacing, so a 4-letter word at size 20
                    // with no spacing measures 80.
                    float nextWordWidth = 0;
                    for (int j = i; j < m_Text.Length; ++j)
                    {
                        char char_tmp = m_Text[j];
                        if (char_tmp == ' ' || char_tmp == '\n' || char_tmp == '<')
                        {
                            break;
                        }
                        if (!enableDeprecialtedTextWrapping && nextWordWidth > maxW)
                        {
                            break; // 단어가 너무 길어도 break;
                        }

                        float tempX = _renderChar(lastX /* 계산결과는 버림 */, char_tmp, i, false);
                        nextWordWidth += tempX - lastX;
                    }

                    //단어의 길이가 범우를 넘음.

                    // 단어가 단순히 한줄에 들어가지 않는 정도가 아니라 줄에서 넘쳐서 출력 영역을 벗어나는 경우
                    if (nextWordWidth > maxW)
                    {
                        if (!enableDeprecialtedTextWrapping)
                        {
                            // The line is broken only if something beyond the left padding is
                            // already on it.
                            if (lastX > defaultBitmapTextFieldPadding.x)
                            {
                                lastX = _nextLine(lastX); // 그러므로 현재 줄에 단어의 일부라도 출력 되었다면, 다음 줄로 넘긴다.
                            }

                            // 이제 단어 부분을 줄 끝까지 하나 하나 문자 단위로 출력해본다. 어차피 넘처서 줄 바꿈 될 텐데 단어 전체를 출력할 필요가 없다.
                            for (int j = i; j < m_Text.Length; ++j)
                            {
                                char char_tmp = m_Text[j];
                                if (char_tmp == '<')
                                {
                                    // i moves forward with each drawn character. Stepping back
                                    // here makes the outer loop's i++ land on the '<', so the tag
                                    // is read next.
                                    i--;
                                    break;
                                }
                                if (char_tmp == ' ' || char_tmp == '\n')
                                {
                                    // On a space, i is left on it, so the outer i++ skips it after
                                    // its width has been added here.
                                    lastX += spaceWidth;
                                    if (char_tmp == '\n')
                                    {
                                        lastX = _nextLine(lastX);
                                    }
                                    break;
                                }

                                float tempX = _renderChar(lastX, char_tmp, i, false);
                                if (tempX > maxW)
                                {
                                    // A character that would pass maxW starts a new line and is
                                    // drawn there.
                                    lastX = _nextLine(lastX);
                                    lastX = _renderChar(lastX, char_tmp, i, true);
                                }
                                else
                                {
                                    lastX = _renderChar(lastX, char_tmp, i, true);
                                }
                                i++;
                            }
                        }
                        else
                        {
                            // Disabled for backward- compatibility
                            for (int j = i; j < m_Text.Length; ++j)
                            {
                                char char_tmp = m_Text[j];
                                if (char_tmp == '<')
                                {
                                    i--;
                                    break;
                                }
                                if (char_tmp == ' ' || char_tmp == '\n')
                                {
                                    lastX += spaceWidth;
                                    if (char_tmp == '\n')
                                    {
                                        lastX = _nextLine(lastX);
                                    }
                                    break;
                                }

                                float tempX = _renderChar(lastX, char_tmp, i, false);
                                if (tempX > maxW)
                                {
                                    // In the old wrapping mode, an overflowing character moves
                                    // lastX without being drawn, and no line break is made.
                                    lastX = tempX;
                                }
                                else
                                {
                                    lastX = _renderChar(lastX, char_tmp, i, true);
                                }
                                i++;
                            }
                        }

                        // The word is already handled, so the normal drawing below is skipped.
                        isFitToLine = false;
                    }
                    else if (lastX + nextWordWidth > maxW && maxW > 0)
                    {
                        // The word fits a line but not the rest of this one. For example, lastX 60
                        // plus a 60-wide word is 120, which passes 100, so it moves to a new line.
                        lastX = _nextLine(lastX);
                    }


                    // 단어가 단순히 한줄에 들어가지 않는 정도가 아닌라 줄에서 넘쳐서 출력 영역을 벗어나지 않는 경우 정상적으로 출력한다.
                    if (isFitToLine)
                    {
                        if (yPos + lineH > maxH + maxHeightBleed && enableWrap && m_Format.charClip)
                        {
                            // Stops the whole pass once the next line is below the height limit.
                            break;
                        }

                        for (int j = i; j < m_Text.Length; ++j)
                        {
                            char char_tmp = m_Text[j];
                            if (char_tmp == '<')
                            {
                                i--;
                                break;
                            }
                            if (char_tmp == ' ' || char_tmp == '\n')
                            {
                                lastX += spaceWidth;
                                if (char_tmp == '\n')
                                {
                                    lastX = _nextLine(lastX);
                                }
                                break;
                            }
                            lastX = _renderChar(lastX, char_tmp, i, true);
                            i++;
                        }
                    }

                    continue;
                }
                else
                {
                    lastX = _renderChar(lastX, chrData, i, true);
                }
            }



            if (m_Cursor != null)
            {
                m_Cursor.visible = false;
            }

            // When line draw ops remain, the last line is closed with _nextLine.
            if (lineDrawOps != null && lineDrawOps.Count > 0)
            {
                lastX = _nextLine(lastX);
            }
        }

        /// <summary>
        /// 문자 하나 renderring
        /// </summary>
        protected override float _renderChar(float lastX, char chrData, int charId, bool draw)
        {
            // Without a TTF font, the base class measures and draws.
            if(_font == null)
                return base._renderChar(lastX,chrData,charId,draw);

            if (!m_LineInScrollV)
            {
                draw = false;
            }

            // Char Clipping checking
            // NonBreakChar
            if (m_Format.charClip && lastX > maxW)
            {
                // A character that starts beyond maxW is only measured.
                draw = false;
            }

            if (m_DisplayAsPassword)
            {
                chrData = TextField.PASSWORD_CHAR;
            }

            if (draw == true)
            {
                CharacterInfo charInfo;
                 // 0 is FontStyle.Normal.
                 FontStyle style = 0;

                // GetCharacterInfo fails for a glyph not yet in the font texture. Such a character
                // is not drawn, but it still advances.
                if (_font.GetCharacterInfo(chrData, out charInfo, (int)m_FontInfo.size, style) == true)
                    {

                        // Four copies at ±2 horizontally and vertically in _guidColor are drawn
                        // before the main glyph.
                        drawUnityTTF(ref charInfo, lastX - 2, yPos, chrData, charId, (int)m_FontInfo.size, style, _guidColor);
                        drawUnityTTF(ref charInfo, lastX + 2, yPos, chrData, charId, (int)m_FontInfo.size, style, _guidColor);

                        drawUnityTTF(ref charInfo, lastX , yPos - 2 , chrData, charId, (int)m_FontInfo.size, style, _guidColor);
                        drawUnityTTF(ref charInfo, lastX , yPos + 2, chrData, charId, (int)m_FontInfo.size, style, _guidColor);
                   


                    drawUnityTTF(ref charInfo, lastX, yPos, chrData, charId, (int)m_FontInfo.size, style, m_Format.color);
                }
            }

            // The advance does not depend on the glyph's width. It uses m_Format.size, while the
            // glyph itself is fetched at m_FontInfo.size.
            lastX += m_Format.size + m_Format.letterSpacing;
            return lastX;
    }

        public override TextField clone()
        {
            // The copy is built without a font, so it draws through the
            // base bitmap path until setTTFfont is called.
            TestBitmapTextField textField = new TestBitmapTextField();

            textField.mouseEnabled = mouseEnabled;
            textField.srcWidth = srcWidth;
            textField.srcHeight = srcHeight;
            // The copy gets its own cloned format, and setAssetInfo is given that copy.
            textField.textFormat = textFormat.clone();
            textField._defaultColor = _defaultColor;
            textField.setAssetInfo(assetContext, m_FontInfo, textField.textFormat);

            textField.text = this.text;


            return textField;
        }

        /// <summary>
        /// Turns the glyph's UV rectangle into pixel coordinates in the font texture and adds a
        /// tile for it to m_TextContainer. Y is measured from the bottom. For example, a texture
        /// 256 high with uvTopLeft.y 0.75 gives textureY 64.
        /// </summary>
        protected GraphicsDrawTileOP drawUnityTTF(ref CharacterInfo charInfo, float lastX, float offsetY, char chrData, int charId, int size, FontStyle fontSyle, Color color)
        {
            m_LastRenderedCharId = charId;
      
            var customFont = _font;
 

            var texture = customFont.material.mainTexture;

            var textureX = charInfo.uvTopLeft.x * texture.width;
            var textureY = texture.height - charInfo.uvTopLeft.y * texture.height;

            float textureWidth = (charInfo.uvBottomRight.x - charInfo.uvTopLeft.x) * texture.width;
            // Negated, so it is positive when uvBottomRight.y is below uvTopLeft.y in UV space.
            var textureHeight = -((charInfo.uvBottomRight.y - charInfo.uvTopLeft.y) * texture.height);

 
            float dx = 0;


        
            GraphicsDrawTileOP op;

            float baseline = 120;
            float step = 1000;
            // For example, size 20 gives 20 - (120/1000)*20 = 17.6.
            float baseBleed = (size - (baseline / step)* size);

            // Centers the glyph in a cell size wide. Size 20 with a glyph 12 wide gives an offset
            // of 4.
            var tempX = dx + lastX + (size - (charInfo.maxX - charInfo.minX)) / 2;
            var tempY = 0f;

            if(charInfo.maxY - charInfo.minY > size)
            {
                // For example, a glyph 24 high at size 20 gives tempY -2.
                tempY = -(charInfo.maxY - charInfo.minY - size )/2; //찌부 되는 글짜는 조금 밑으로 간다
            }

            // Reversed UV corners mark a glyph stored rotated in the texture. The matrix rotates
            // it by _charFlippMatrixRotation, and the tile's width and height are swapped.
            if (charInfo.uvTopLeft.x > charInfo.uvBottomRight.x || charInfo.uvTopLeft.y > charInfo.uvBottomRight.y)
            {
                var t_matrix = new Matrix();
                t_matrix.tx = -textureX - textureWidth;
                t_matrix.ty = -textureY;
                t_matrix.rotate(_charFlippMatrixRotation);
                t_matrix.scale(_drawScale, _drawScale);
                tempY -= charInfo.minY;
                tempY += baseBleed;
                
                // The vertical offset is scaled before the line position is added, so offsetY
                // itself is not scaled.
                tempY *= _drawScale;

                tempY += offsetY;

                op = m_TextContainer.graphics.drawTile(customFont.material, t_matrix, 0, 0, textureHeight * _drawScale, textureWidth * _drawScale);

                op.drawWidth = textureHeight * _drawScale;
                op.drawHeight = textureWidth * _drawScale;
            }
            else
            {
                var t_matrix = new Matrix();
                t_matrix.tx = -textureX;
                t_matrix.ty = -textureY - textureHeight;

                // The -1 Y scale flips the texture rows to match drawing coordinates.
                t_matrix.scale(1 * _drawScale, -1 * _drawScale);

                tempY -= charInfo.minY;
                tempY += baseBleed;
                
              
                tempY *= _drawScale ;
               
                tempY += offsetY;

                op = m_TextContainer.graphics.drawTile(customFont.material, t_matrix, 0, 0, textureWidth * _drawScale, textureHeight * _drawScale);
                
                op.drawWidth = textureWidth * _drawScale;
                op.drawHeight = textureHeight * _drawScale;
            }

            if (m_PixelSnapping != PixelSnapping.NONE)
            {
                // With pixel snapping on, the tile position is floored to whole pixels.
                op.x = Mathf.Floor(tempX);
                op.y = Mathf.Floor(tempY);
                op.tilePosX = Mathf.Floor(tempX);
                op.tilePosY = Mathf.Floor(tempY);
            }
            else
            {
                op.x = tempX;
                op.y = tempY;
                op.tilePosX = tempX;
                op.tilePosY = tempY;
            }

            op.userData = chrData;
            op.color = color;

            op.pixelSnapping = pixelSnapping;

            return op;
        }
    }
}
