/*
 * Represents one display item that pairs a text label with a channel value, and converts it to and
 * from a pair of GFXParam strings. Join parses the two strings, decides which one is text (channel
 * number 0) and which is the value, then derives Label, UnitString and Format from their offsets.
 * Split rebuilds the two strings from those fields. Channel metadata is looked up in
 * GFXParamInfoCollection by the Chan name. Default refills the fields from that metadata.
 */
using System;
namespace DVRConfig
{
	internal class GFXParamEx
	{
		public GFXParamEx(GFXParamEx src)
		{
			this.Copy(src);
		}

		public GFXParamEx(string param1, string param2)
		{
			this.Join(param1, param2);
		}

		public GFXParamEx()
		{
			this.Label = string.Empty;
			this.Format = string.Empty;
			this.UnitString = string.Empty;
			// Defaults to the channel-0 entry, so a new item counts as text for IsText.
			this.Chan = GFXParamInfoCollection.Find(0).Name;
			this.X = 0;
			this.Y = 0;
			this.Unit = 0;
			this.ScalingName = string.Empty;
			this.Valid = true;
		}

		public GFXParamEx Clone()
		{
			return new GFXParamEx(this);
		}

		public void Copy(GFXParamEx src)
		{
			this.Label = src.Label;
			this.Format = src.Format;
			this.UnitString = src.UnitString;
			this.Chan = src.Chan;
			this.X = src.X;
			this.Y = src.Y;
			this.Unit = src.Unit;
			this.ScalingName = src.ScalingName;
			this.Valid = src.Valid;
		}

		public void Default()
		{
			// Chan is kept, and the remaining fields are rebuilt from its metadata entry.
			GFXParamInfo info = GFXParamInfoCollection.Items[this.Chan];
			this.Label = string.Empty;
			this.Format = string.Empty;
			this.UnitString = string.Empty;
			this.Unit = 0;
			this.ScalingName = string.Empty;
			// A text channel (number 0) keeps every field empty.
			if (info.ChanNo != 0)
			{
				if (!string.IsNullOrEmpty(info.ShortName))
				{
					this.Label = info.ShortName + " ";
				}
				this.Format = info.DefVal;
				StackLtd.Framework.DataPro.ScalingItem scaling = info.Scaling;
				if (scaling != null)
				{
					this.UnitString = " " + scaling.Units;
					// Without scaling, Unit stays 0 even when a unit string is taken from
					// info.Units.
					this.Unit = (ushort)scaling.Units.GetUnitType();
					this.ScalingName = scaling.AssembleScalingName();
				}
				else
				{
					string[] units = info.Units;
					if (units != null && units.Length > 0)
					{
						this.UnitString = " " + units[0];
						this.Unit = 0;
					}
				}
			}
		}

		public GFXParamInfo Info
		{
			get
			{
				return GFXParamInfoCollection.Items[this.Chan];
			}
		}

		public string Channel
		{
			get
			{
				return GFXParamInfoCollection.Items[this.Chan].Name;
			}
		}

		public bool IsText()
		{
			return GFXParamInfoCollection.Items[this.Chan].ChanNo == 0;
		}

		public void Join(string param1, string param2)
		{
			GFXParam first = null;
			if (!string.IsNullOrEmpty(param1))
			{
				first = new GFXParam(param1);
			}
			GFXParam second = null;
			if (!string.IsNullOrEmpty(param2))
			{
				second = new GFXParam(param2);
			}
			this.Label = string.Empty;
			this.Format = string.Empty;
			this.UnitString = string.Empty;
			// If neither string yields text or a value, Chan stays empty.
			this.Chan = string.Empty;
			this.Y = 0;
			this.X = 0;
			this.Unit = 0;
			GFXParam textParam;
			GFXParam valueParam;
			// A first parameter on channel 0 is the text and the other is the value; otherwise the
			// roles are swapped.
			if (first != null && first.ChanNo == 0)
			{
				textParam = first;
				valueParam = second;
			}
			else
			{
				textParam = second;
				valueParam = first;
			}
			// When both are text, a non-empty second text replaces the first and no value remains.
			if (valueParam != null && valueParam.ChanNo == 0)
			{
				if (!string.IsNullOrEmpty(valueParam.Text))
				{
					textParam = valueParam;
				}
				valueParam = null;
			}
			if (textParam != null)
			{
				if (string.IsNullOrEmpty(textParam.Text))
				{
					textParam = null;
				}
				if (textParam != null)
				{
					this.Label = textParam.Text;
					this.X = textParam.X;
					this.Y = textParam.Y;
					this.Chan = GFXParamInfoCollection.Find(0).Name;
					this.Unit = 0;
				}
			}
			if (valueParam != null)
			{
				if (!GFXParamInfoCollection.DecodeFormat(valueParam, ref this.Format))
				{
					// On a failed decode, the fields set so far stay as they are, and the item is
					// only marked invalid.
					this.Valid = false;
					return;
				}
				if (textParam == null)
				{
					this.Label = string.Empty;
					this.X = valueParam.X;
					this.Y = valueParam.Y;
				}
				else
				{
					// The gap between the two offsets is the label width. For example, a
					// 12-character text at Y=2 with a 3-character value at Y=7 gives Label as the
					// first 5 characters and UnitString from index 8.
					int labelLength = valueParam.Y - textParam.Y;
					if (textParam.Text.Length > labelLength)
					{
						int unitStart = valueParam.Text.Length + labelLength;
						if (textParam.Text.Length > unitStart)
						{
							this.UnitString = textParam.Text.Substring(unitStart);
						}
						this.Label = textParam.Text.Substring(0, labelLength);
					}
					else if (labelLength > 0)
					{
						// Pads the label to the gap so that Split places the value at Y +
						// Label.Length.
						this.Label = this.Label.PadRight(labelLength);
					}
				}
				GFXParamInfo info = GFXParamInfoCollection.Find(valueParam.ChanNo);
				if (info != null)
				{
					this.Chan = info.Name;
					StackLtd.Framework.DataPro.ScalingItem scaling = info.Scaling;
					if (scaling != null)
					{
						this.ScalingName = scaling.AssembleScalingName();
					}
				}
				this.Unit = valueParam.Unit;
			}
			this.Valid = true;
		}

		public void Split(ref string param1, ref string param2)
		{
			param1 = null;
			param2 = null;
			GFXParam textParam = new GFXParam(0, this.X, this.Y, this.Label, 0);
			// A text-only item yields just param1.
			if (GFXParamInfoCollection.Items[this.Chan].ChanNo == 0)
			{
				param1 = textParam.ToString();
				return;
			}
			ushort unit = this.Unit;
			string valueFormat = null;
			// EncodeFormat may change unit through the ref argument.
			GFXParamInfoCollection.EncodeFormat(this.Chan, this.Format, ref valueFormat, ref unit);
			GFXParam valueParam = new GFXParam(GFXParamInfoCollection.Items[this.Chan].ChanNo, this.X, (ushort)(this.Label.Length + this.Y), valueFormat, unit, this.Chan, this.ScalingName);
			if (!string.IsNullOrEmpty(this.UnitString))
			{
				// Pads the text to label plus format width so the unit lands after the value,
				// which mirrors unitStart in Join.
				textParam.Text = textParam.Text.PadRight(this.Format.Length + this.Label.Length) + this.UnitString;
			}
			else
			{
				textParam.Text = textParam.Text.TrimEnd();
			}
			// param1 is omitted when there is neither a label nor a unit to show.
			if (this.Label.Length > 0 || this.UnitString.Length > 0)
			{
				param1 = textParam.ToString();
			}
			param2 = valueParam.ToString();
		}

		public string Label;

		public string Format;

		public string UnitString;

		/// <summary>
		/// Channel name used as the key into GFXParamInfoCollection.Items.
		/// </summary>
		public string Chan;

		public ushort X;

		public ushort Y;

		public ushort Unit;

		public string ScalingName;

		/// <summary>
		/// Set to false only by a failed DecodeFormat in Join.
		/// </summary>
		public bool Valid;
	}
}
