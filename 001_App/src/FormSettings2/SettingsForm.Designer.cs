using Geometry5;
using GeometryXml;
using Host;
using System;
using System.Windows.Forms;
using System.Xml.Linq;

namespace FormSettings2
{
    public class SettingsForm : Form
    {
        public SettingsForm()
        {
        }

        public virtual string FormName
        {
            get { throw new InvalidOperationException(); }
        }

        public virtual XElement GetFormSettingsAsXML()
        {
            var result = new XElement(FormName);
            result.Add(GeometryXmlSerializer.WriteSize(Size, "FormSize"));
            result.Add(GeometryXmlSerializer.WritePoint((PointD)Location, "FormLocation"));
            return result;
        }

        public virtual void SetFormSettingsFromXML(XElement settings)
        {
            {
                var Location = settings.Element("FormLocation");
                if (Location != null)
                {
                    this.Location = GeometryXmlSerializer.ReadPoint(Location);
                }
            }
            {
                var Size = settings.Element("FormSize");
                if (Size != null)
                {
                    this.Size = GeometryXmlSerializer.ReadSize(Size);
                }
            }

        }
        protected override void OnShown(EventArgs e)
        {
            if (AppSettingsStore.DataRoot != null)
            {
                AppSettingsStore.GetJunctionInformation().RestoreFormSettings(this);
            }
            base.OnShown(e);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (AppSettingsStore.DataRoot != null)
            {
                AppSettingsStore.GetJunctionInformation().SaveFormSettings(this);
            }
            base.OnClosing(e);
        }
    }
}
