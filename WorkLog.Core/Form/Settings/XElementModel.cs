using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WorkLog.Core.Form.Settings
{
    /// <summary>
    /// One named setting, section or menu row. Value is always text; toggles hold "True" or
    /// "False".
    /// </summary>
    public class XElementModel : INotifyPropertyChanged
    {
        public string Type { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        public string Value { get; set; }
        public List<XElementModel> Children { get; set; }
        public string Icon { get; set; }
        public bool Locked { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
