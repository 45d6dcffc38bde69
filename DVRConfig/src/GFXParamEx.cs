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
			// Items is keyed by channel name, so Chan must be set first.
			GFXParamInfo info = GFXParamInfoCollection.Items[this.Chan];
			this.Label = string.Empty;
			this.Format = string.Empty;
			this.UnitString = string.Empty;
			this.Unit = 0;
			this.ScalingName = string.Empty;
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
					this.Unit = (ushort)scaling.Units.GetUnitType();
					this.ScalingName = scaling.AssembleScalingName();
				}
				else
				{
					string[] array = info.Units;
					if (array != null && array.Length > 0)
					{
						this.UnitString = " " + array[0];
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
			GFXParam gFXParam = null;
			if (!string.IsNullOrEmpty(param1))
			{
				gFXParam = new GFXParam(param1);
			}
			GFXParam gFXParam2 = null;
			if (!string.IsNullOrEmpty(param2))
			{
				gFXParam2 = new GFXParam(param2);
			}
			this.Label = string.Empty;
			this.Format = string.Empty;
			this.UnitString = string.Empty;
			this.Chan = string.Empty;
			this.Y = 0;
			this.X = 0;
			this.Unit = 0;
			GFXParam gFXParam3;
			GFXParam gFXParam4;
			// The entry with channel 0 is the text part, whichever argument it came in.
			if (gFXParam != null && gFXParam.ChanNo == 0)
			{
				gFXParam3 = gFXParam;
				gFXParam4 = gFXParam2;
			}
			else
			{
				gFXParam3 = gFXParam2;
				gFXParam4 = gFXParam;
			}
			// Two text entries give a text-only field; a non-empty second one replaces the first.
			if (gFXParam4 != null && gFXParam4.ChanNo == 0)
			{
				if (!string.IsNullOrEmpty(gFXParam4.Text))
				{
					gFXParam3 = gFXParam4;
				}
				gFXParam4 = null;
			}
			if (gFXParam3 != null)
			{
				if (string.IsNullOrEmpty(gFXParam3.Text))
				{
					gFXParam3 = null;
				}
				if (gFXParam3 != null)
				{
					this.Label = gFXParam3.Text;
					this.X = gFXParam3.X;
					this.Y = gFXParam3.Y;
					this.Chan = GFXParamInfoCollection.Find(0).Name;
					this.Unit = 0;
				}
			}
			if (gFXParam4 != null)
			{
				// On a format that cannot be decoded, return with Valid false and the fields only
				// partly set.
				if (!GFXParamInfoCollection.DecodeFormat(gFXParam4, ref this.Format))
				{
					this.Valid = false;
					return;
				}
				if (gFXParam3 == null)
				{
					this.Label = string.Empty;
					this.X = gFXParam4.X;
					this.Y = gFXParam4.Y;
				}
				else
				{
					// The value entry starts where the label ends, so the Y difference is the
					// label length. Text past label plus value width is the unit string, e.g. text
					// Y=2, value Y=6, value text length 5: label takes 4 characters and units
					// start at index 9.
					int num = (int)(gFXParam4.Y - gFXParam3.Y);
					if (gFXParam3.Text.Length > num)
					{
						int num2 = gFXParam4.Text.Length + num;
						if (gFXParam3.Text.Length > num2)
						{
							this.UnitString = gFXParam3.Text.Substring(num2);
						}
						this.Label = gFXParam3.Text.Substring(0, num);
					}
					else if (num > 0)
					{
						this.Label = this.Label.PadRight(num);
					}
				}
				GFXParamInfo gFXParamInfo = GFXParamInfoCollection.Find(gFXParam4.ChanNo);
				if (gFXParamInfo != null)
				{
					this.Chan = gFXParamInfo.Name;
					StackLtd.Framework.DataPro.ScalingItem scaling = gFXParamInfo.Scaling;
					if (scaling != null)
					{
						this.ScalingName = scaling.AssembleScalingName();
					}
				}
				this.Unit = gFXParam4.Unit;
			}
			this.Valid = true;
		}

		public void Split(ref string param1, ref string param2)
		{
			param1 = null;
			param2 = null;
			GFXParam gFXParam = new GFXParam(0, this.X, this.Y, this.Label, 0);
			// A text-only field writes just param1; param2 stays null.
			if (GFXParamInfoCollection.Items[this.Chan].ChanNo == 0)
			{
				param1 = gFXParam.ToString();
				return;
			}
			ushort num = this.Unit;
			string text = null;
			GFXParamInfoCollection.EncodeFormat(this.Chan, this.Format, ref text, ref num);
			// The value is placed right after the label by adding the label length to Y, which
			// Join reverses.
			GFXParam gFXParam2 = new GFXParam(GFXParamInfoCollection.Items[this.Chan].ChanNo, this.X, (ushort)(this.Label.Length + (int)this.Y), text, num, this.Chan, this.ScalingName);
			if (!string.IsNullOrEmpty(this.UnitString))
			{
				// Pads the label to the value width so the unit string lands after the value,
				// matching Join's layout.
				gFXParam.Text = gFXParam.Text.PadRight(this.Format.Length + this.Label.Length) + this.UnitString;
			}
			else
			{
				gFXParam.Text = gFXParam.Text.TrimEnd(new char[0]);
			}
			// The text entry is only written when it has a label or units.
			if (this.Label.Length > 0 || this.UnitString.Length > 0)
			{
				param1 = gFXParam.ToString();
			}
			param2 = gFXParam2.ToString();
		}

		public string Label;

		public string Format;

		public string UnitString;

		public string Chan;

		public ushort X;

		public ushort Y;

		public ushort Unit;

		public string ScalingName;

		public bool Valid;
	}
}
