using System.Resources;
using System.Globalization;
using System.Reflection;

namespace WMAIOGraphicsDriverTest.Properties {
    class Resources {
        internal Resources() {
        }
        static ResourceManager _resMgr;
        static CultureInfo _resCulture;
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager {
            get {
                if (_resMgr == null) {
                    _resMgr = new ResourceManager("WMAIOGraphicsDriverTest.Properties.Resources", typeof(Resources).Assembly);
                }
                return _resMgr;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _resCulture;
            }
            set {
                _resCulture = value;
            }
        }
    }
}
