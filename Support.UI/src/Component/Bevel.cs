/*
 * Draws a thin 3D bevel strip or frame inside a Windows Forms control. Shape picks the edge, or
 * all edges. Style picks raised, lowered or flat. Each property setter stores the value and
 * invalidates the control, so OnPaint redraws it. OnPaint turns the style into a Border3DStyle and
 * draws a 2-pixel strip along the chosen edge of the client rectangle, or a border around the
 * whole of it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Zalnofen.UI.Component
{
	#region Bevel

	/// <summary>
	/// Simple bevel control
	/// </summary>
	public class Bevel : System.Windows.Forms.Control
	{		
		#region Class Data
		
		private	const Border3DSide		DefaultShape = Border3DSide.Bottom;
		private	const BevelStyle		DefaultStyle = BevelStyle.Lowered;		
		
		private System.ComponentModel.Container _components = null;
		private	Border3DSide	_shape;		
		private BevelStyle		_style;

		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Default constructor.
		/// </summary>
		public Bevel()
		{			
			InitializeComponent();

			// ResizeRedraw makes the whole control repaint on resize, which edge strips such as
			// Bottom (drawn at rect.Bottom-2) need to move with the new size.
			SetStyle(ControlStyles.ResizeRedraw,true);
			SetStyle(ControlStyles.DoubleBuffer,true);

			_style = DefaultStyle;
			_shape = DefaultShape;
		}

		/// <summary>
		/// Releases the used resources.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && _components != null )
			{
				_components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this._components = new System.ComponentModel.Container();
		}

		#endregion

		#region Manifestation

		/// <summary>
		/// Render bevel.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics	gr = e.Graphics;			
			Rectangle	rect = ClientRectangle;

			if(_style != BevelStyle.Flat)
			{
				// Raised maps to RaisedInner and every other non-flat style maps to SunkenOuter.
				Border3DStyle	bstyle = (_style == BevelStyle.Raised) ? Border3DStyle.RaisedInner: Border3DStyle.SunkenOuter;

				// Only these five exact values draw anything; a combined value such as Left|Top
				// matches no case and leaves the control blank.
				switch(_shape)
				{
					case Border3DSide.All:
					{
						ControlPaint.DrawBorder3D(gr,rect.Left,rect.Top,rect.Width,rect.Height,bstyle);
					}
					break;
					case Border3DSide.Left:
					{
						ControlPaint.DrawBorder3D(gr,rect.Left,rect.Top,2,rect.Height,bstyle);
					}
					break;
					case Border3DSide.Right:
					{
						// For a client area 100 pixels wide, Right is 100, so the strip covers x =
						// 98 and 99.
						ControlPaint.DrawBorder3D(gr,rect.Right-2,rect.Top,2,rect.Height,bstyle);
					}
					break;
					case Border3DSide.Top:
					{
						ControlPaint.DrawBorder3D(gr,rect.Left,rect.Top,rect.Width,2,bstyle);
					}
					break;
					case Border3DSide.Bottom:
					{
						ControlPaint.DrawBorder3D(gr,rect.Left,rect.Bottom-2,rect.Width,2,bstyle);
					}
					break;
				}
			}

			// The base call comes after the bevel, so Paint event handlers draw on top of it.
			base.OnPaint(e);
		}						

		#endregion

		#region Properties		

		/// <summary>
		/// The DefaultValue matches the value the constructor assigns, so the designer treats
		/// Bottom as unchanged.
		/// </summary>
		[
			DefaultValue(DefaultShape)
		]
		public	Border3DSide Shape
		{
			get
			{
				return _shape;
			}

			set
			{
				_shape = value;
				Invalidate();
			}
		}

		
		[
			DefaultValue(DefaultStyle)
		]
		public	BevelStyle Style
		{
			get
			{
				return _style;
			}

			set
			{
				_style = value;
				Invalidate();
			}
		}

		#endregion					
	}

	#endregion		
}
