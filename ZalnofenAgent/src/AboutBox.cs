using System;
using System.Reflection;
using System.Windows.Forms;

namespace ZalnofenAgent
{
    /// <summary>
    /// The agent's About box: product, version, copyright and description from the assembly.
    /// </summary>
    partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            Assembly assembly = Assembly.GetExecutingAssembly();
            this.Text = "About " + Application.ProductName;
            this.productLabel.Text = Application.ProductName;
            this.versionLabel.Text = "Version " + assembly.GetName().Version;
            var copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
            this.copyrightLabel.Text = copyright == null ? "" : copyright.Copyright;
            var description = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
            this.descriptionLabel.Text = description == null ? "" : description.Description;
        }
    }
}
