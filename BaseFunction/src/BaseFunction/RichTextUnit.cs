/*
 * Writes colored, styled text into a WinForms RichTextBox, one run or one character at a time.
 * Each public writer runs its work on the box's UI thread through a synchronous Invoke. It then
 * repeatedly calls SetFont to set the selection color and font and assigns SelectedText, so the
 * inserted text takes that style. SetXmlText and SetCNCText choose the style per character.
 * SetXmlText also relies on the style set for one character carrying over to the following
 * characters that set none.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BaseFunction
{
    public class RichTextUnit
    {
        public static float m_Size = 16.0F; 
        /// <summary>
        /// Only changes the style for text inserted afterwards at the current selection; it writes
        /// nothing itself. Size is measured in pixels because of GraphicsUnit.Pixel, so the default
        /// of 16 means 16 pixels, not points. bBold only chooses between bold and regular; the
        /// family and character-set arguments are the same in both branches.
        /// </summary>
        public static void SetFont(RichTextBox m_RichTextBox, Color m_Color, bool bBold = false, float Size=16.0F)
        {
            m_RichTextBox.SelectionColor = m_Color;
            if (bBold == true)
                m_RichTextBox.SelectionFont = new Font("微软雅黑", Size, System.Drawing.FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(134)));
            else
                m_RichTextBox.SelectionFont = new Font("微软雅黑", Size, System.Drawing.FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
        }

        /// <summary>
        /// Invoke runs the delegate on the thread that owns the control and waits for it, so this
        /// can be called from a worker thread. The font is set before the text so the inserted run
        /// gets that color, weight and size.
        /// </summary>
        public static void SetText(RichTextBox m_RichTextBox, string strText, Color m_Color, bool bBold=false, float Size=16.0F)
        {
            m_RichTextBox.Invoke(new EventHandler(delegate
            {
                SetFont(m_RichTextBox, m_Color, bBold, Size);
                m_RichTextBox.SelectedText = strText;
            })); 
        }

        /// <summary>
        /// Writes strText as highlighted XML and then appends a newline. Markup characters are
        /// blue, tag and attribute names dark red, attribute values bold black and element content
        /// black.
        /// </summary>
        public static void SetXmlText(RichTextBox m_RichTextBox, string strText, float Size = 16.0F)
        {
            m_RichTextBox.Invoke(new EventHandler(delegate
            {
                //获得需特殊处理区域的起始和结束位置
                int iBegin = strText.IndexOf("<?");
                // Only the first "<?" ... "?>" region is located. Characters from iBegin through
                // iEnd + 1 (the closing '>') are written blue; for "<?xml v?><a>" iBegin is 0 and
                // iEnd is 7, so indices 0 to 8 are blue.
                int iEnd = strText.IndexOf("?>");
                for (int i = 0; i < strText.Length; i++)  //遍历输入的字符串
                {
                    //特殊处理区域内的字符全部以蓝色输出
                    if (iBegin >= 0 && i >= iBegin && i <= iEnd + 1)
                    {
                        SetFont(m_RichTextBox, Color.Blue, false, Size);
                        m_RichTextBox.SelectedText = strText[i].ToString();
                        continue;
                    }
                    // Cases that end by calling SetFont choose the style for the characters after
                    // them. The default case sets no font, so names and text inherit the last
                    // style: the dark red set after '<' colors a tag name, and the black set after
                    // '>' colors element content.
                    switch (strText[i])
                    {
                        case '<':
                            SetFont(m_RichTextBox, Color.Blue, false, Size);
                            m_RichTextBox.SelectedText = strText[i].ToString();
                            // A '/' right after '<' is written in the same blue run, so in a
                            // closing tag such as "</a>" the dark red starts at the name.
                            if (strText[i + 1] == '/')
                            {
                                m_RichTextBox.SelectedText = strText[i + 1].ToString();
                                i++;
                            }
                            SetFont(m_RichTextBox, Color.DarkRed, false, Size);  //设置字母为深红色，非粗体
                            break;
                        case '>':
                            SetFont(m_RichTextBox, Color.Blue, false, Size);
                            m_RichTextBox.SelectedText = strText[i].ToString();
                            SetFont(m_RichTextBox, Color.Black, false, Size);
                            break;
                        // A '/' elsewhere, as in "<a/>", is written blue but sets no new following
                        // style; the '>' after it then resets to black.
                        case '/':
                            SetFont(m_RichTextBox, Color.Blue, false, Size);
                            m_RichTextBox.SelectedText = strText[i].ToString();
                            break;
                        case '=':
                            // An '=' followed by a quote is written as one bold black "=\"" pair,
                            // and the quote is consumed here; any other '=' is written as it is.
                            if (i + 1 < strText.Length && strText[i + 1] == '\"')
                            {
                                SetFont(m_RichTextBox, Color.Black, true, Size);
                                m_RichTextBox.SelectedText = "=\"";
                                i++;
                            }
                            else
                                m_RichTextBox.SelectedText = strText[i].ToString();
                            break;
                        // Because '=' consumes a quote that follows it, a quote reaching this case
                        // normally closes a value, so the next attribute name switches back to
                        // dark red.
                        case '\"':
                            SetFont(m_RichTextBox, Color.Blue, false, Size);
                            m_RichTextBox.SelectedText = strText[i].ToString();
                            if (strText[i - 1] == '=')
                                SetFont(m_RichTextBox, Color.Black, true, Size);
                            else
                                SetFont(m_RichTextBox, Color.DarkRed, false, Size);
                            break;
                        // '!' leaves green as the current style, so in "<!-- x -->" the following
                        // characters stay green until a later markup character sets another style.
                        case '!':
                            SetFont(m_RichTextBox, Color.Green, false, Size);
                            m_RichTextBox.SelectedText = strText[i].ToString();
                            break;
                        case '\r':
                            // "\r\n" is written as one unit so no empty line is left between its
                            // two characters; a lone '\r' is written as it is.
                            if (i + 1 < strText.Length && strText[i + 1] == '\n')
                            {
                                m_RichTextBox.SelectedText = "\r\n";
                                i++;
                            }
                            else
                                m_RichTextBox.SelectedText = strText[i].ToString();
                            break;
                        default:
                            m_RichTextBox.SelectedText = strText[i].ToString();
                            break;
                    }
                }
                // Each call ends with a newline, so successive calls start on new lines.
                m_RichTextBox.SelectedText = Environment.NewLine;
            }));
        }

        /// <summary>
        /// Styles every character on its own: '%' red, decimal digits deep sky blue, everything
        /// else white. Unlike SetXmlText, it appends no newline.
        /// </summary>
        public static void SetCNCText(RichTextBox m_RichTextBox, string strText, float Size=16.0F)
        {
            m_RichTextBox.Invoke(new EventHandler(delegate
            {
                for (int i = 0; i < strText.Length; i++)
                {
                    switch (strText[i])
                    {
                        case '%':
                            SetFont(m_RichTextBox, Color.Red, false, Size);
                            m_RichTextBox.SelectedText = strText[i].ToString();
                            break;
                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            SetFont(m_RichTextBox, Color.DeepSkyBlue, false, Size);
                            m_RichTextBox.SelectedText = strText[i].ToString();
                            break;
                        default:
                            SetFont(m_RichTextBox, Color.White, false, Size);
                            m_RichTextBox.SelectedText = strText[i].ToString();
                            break;
                    }
                }
            }));
        }
    }
}
