/*
 * Code-behind for a top-level window derived from the HandyControl library's Window class; its
 * constructor builds the XAML-declared content and adds no further behaviour or state.
 */
using System.Windows;
using System.Windows.Controls;
using Vellevex.ERP.UI.Shared;

namespace Vellevex.ERP.UI.Desktop.Shared.View
{
    /// <summary>
    /// Logique d'interaction pour AutomaticRegulationView.xaml
    /// </summary>
    public partial class AutomaticRegulationView : HandyControl.Controls.Window
    {
        #region -------- Constructors --------

        public AutomaticRegulationView()
        {
            this.InitializeComponent();
        }

        #endregion -------- Constructors --------
        
    }
}
