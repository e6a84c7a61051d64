namespace BrineNex.DotsGame {
    
    
    /// <summary>
    /// An about box for the application.
    /// </summary>
    public partial class AboutBox : System.Windows.Window {

        #region "MEMBERS"

        // These member are used to infer values for the about box.
        const string propertyNameTitle = "Title";
        const string propertyNameDescription = "Description";
        const string propertyNameProduct = "Product";
        const string propertyNameCopyright = "Copyright";
        const string propertyNameCompany = "Company";
        const string xPathRoot = "ApplicationInfo/";
        const string xPathTitle = "ApplicationInfo/Title";
        const string xPathVersion = "ApplicationInfo/Version";
        const string xPathDescription = "ApplicationInfo/Description";
        const string xPathProduct = "ApplicationInfo/Product";
        const string xPathCopyright = "ApplicationInfo/Copyright";
        const string xPathCompany = "ApplicationInfo/Company";
        const string xPathLink = "ApplicationInfo/Link";
        const string xPathLinkUri = "ApplicationInfo/Link/@Uri";

        System.Xml.XmlDocument xmlDoc;

        #endregion

        #region "CONSTRUCTION / INIT"

        /// <summary>
        /// Create a new instance of this class
        /// </summary>
        protected AboutBox() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Create a new instance of this class with the specified parent.
        /// </summary>
        /// <param name="parent">Window</param>
        public AboutBox(System.Windows.Window parent)
            : this() {
            // set the owner of the window
            this.Owner = parent;
        }

        /// <summary>
        /// Handle navigation events.
        /// </summary>
        private void hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e) {
            // Navigation is handled only when a non-empty target is present; otherwise the event
            // is left unhandled.
            if ((e.Uri != null) && (string.IsNullOrEmpty(e.Uri.OriginalString) == false)) {
                // If the target URL is available, then go ahead and show it.
                string url = e.Uri.AbsoluteUri;
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url));
                // Marks the event handled so the hyperlink does not also try to navigate inside
                // the window.
                e.Handled = true;
            }
        }

        #endregion

        #region "MEMBER PROPERTIES AND METHODS"

        #region "CALCULATED PROPERTIES"

        /// <summary>
        /// Get the product name
        /// </summary>
        public string ProductTitle {
            // Order of lookup: the assembly title attribute, then the resource XML, then the
            // executable's file name.
            get {
                // PROPERTY: Resource file: Pull from the resource file.
                // PROPERTY: Assembly Title: If the product name wasn't found, then pull if from the assembly.
                // PROPERTY: Executable Name: If the title is blank, then pull the name from the executable.
                string title = CalculatePropertyValue<System.Reflection.AssemblyTitleAttribute>(propertyNameTitle, xPathTitle);

                // if the assembly title was blank, use the assembly name.
                if (string.IsNullOrEmpty(title)) {
                    // CodeBase is a URI, but GetFileNameWithoutExtension still yields the bare
                    // name, for example "DotsGame" from ".../DotsGame.exe".
                    title = System.IO.Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
                }

                // return the title found
                return title;
            }
        }

        /// <summary>
        /// Gets the version number of the assembly
        /// </summary>
        public string Version {
            // The assembly version takes priority; the resource XML is read only when no version
            // object comes back.
            get {
                // PROPERTY: Resource file  - should be set manually by getting information off of the assembly
                // PROPERTY: Assembly version
                string version = string.Empty;

                // try to retrieve from the assembly first.
                System.Version assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

                // check to see if the version has been found.
                if (assemblyVersion != null) {
                    // get the string for now
                    version = assemblyVersion.ToString();
                }
                else {
                    // else try to retreive from an embedded resource
                    version = GetLogicalResourceString(xPathVersion);
                }

                // return the version
                return version;
            }
        }

        /// <summary>
        /// Gets the description about the application.
        /// </summary>
        public string Description {
            get {
                // PROPERTY: Resource file: Pull from the resource file.
                // PROPERTY: Assembly Description: If the product name wasn't found, then pull if from the assembly.
                return CalculatePropertyValue<System.Reflection.AssemblyDescriptionAttribute>(propertyNameDescription, xPathDescription);
            }
        }

        /// <summary>
        /// Gets the product's full name.
        /// </summary>
        public string Product {
            get {
                // PROPERTY: Resource file: Pull from the resource file.
                // PROPERTY: Assembly Product: If the product name wasn't found, then pull if from the assembly.
                return CalculatePropertyValue<System.Reflection.AssemblyProductAttribute>(propertyNameProduct, xPathProduct);
            }
        }

        /// <summary>
        /// Gets the copyright information for the product.
        /// </summary>
        public string Copyright {
            get {
                // PROPERTY: Resource file: Pull from the resource file.
                // PROPERTY: Assembly Copyright: If the product name wasn't found, then pull if from the assembly.
                return CalculatePropertyValue<System.Reflection.AssemblyCopyrightAttribute>(propertyNameCopyright, xPathCopyright);
            }
        }

        /// <summary>
        /// Gets the product's company name.
        /// </summary>
        public string Company {
            get {
                // PROPERTY: Resource file: Pull from the resource file.
                // PROPERTY: Assembly Company: If the product name wasn't found, then pull if from the assembly.
                return CalculatePropertyValue<System.Reflection.AssemblyCompanyAttribute>(propertyNameCompany, xPathCompany);
            }
        }

        /// <summary>
        /// Determines the name of the link.
        /// </summary>
        public string LinkText {
            get {
                // PROPERTY: Resource File.
                return GetLogicalResourceString(xPathLink);
            }
        }

        /// <summary>
        /// Gets the link to website with more information about the software.
        /// </summary>
        public string LinkUri {
            get {
                // PROPERTY: Resource File.
                return GetLogicalResourceString(xPathLinkUri);
            }
        }

        /// <summary>
        /// Template method to return a string based on the attribute passed in
        /// if the string isn't found, it will attempt to find in the resource file.
        /// </summary>
        /// <param name="propertyName">The name of the attribute to look for</param>
        /// <param name="xpathQuery">The xpath query to the resource file.</param>
        /// <returns>String</returns>
        private string CalculatePropertyValue<T>(string propertyName, string xpathQuery) {
            // the string to find
            string foundValue = string.Empty;

            // get the attribute
            object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(T), false);

            // check to see if any attributes were returned
            if (attributes.Length > 0) {
                // the first attribute found.
                T firstAttribute = (T)attributes[0];
                // try to get the property value for the specified propertyname using reflection on the attribute that was returned.
                System.Reflection.PropertyInfo pi = firstAttribute.GetType().GetProperty(propertyName,
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

                // attempt to find the property value in the found attribute
                if (pi != null) {
                    // Only the first attribute of type T is read. A property that is not a string
                    // gives null here rather than an empty string.
                    foundValue = pi.GetValue(attributes[0], null) as string;
                }
            }

            // if the attribute value wasn't found, then refer to resource
            if (foundValue == string.Empty) {
                // The fallback applies only when nothing was found, that is, when the value is
                // still exactly the empty string.
                foundValue = GetLogicalResourceString(xpathQuery);
            }

            // return the string
            return foundValue;
        }

        /// <summary>
        /// Return an xmldoc for resource.
        /// </summary>
        protected virtual System.Xml.XmlDocument ResourceXmlDocument {
            // The document is cached after the first successful lookup. While the "aboutProvider"
            // resource is missing, each call searches again and returns null.
            get {
                if (xmlDoc == null) {
                    // find in the specified resource document.
                    System.Windows.Data.XmlDataProvider xmlDataSource
                        = this.TryFindResource("aboutProvider") as System.Windows.Data.XmlDataProvider;

                    // load the document if the xmldata was found.
                    if (xmlDataSource != null) {
                        // The provider's Document is cast to XmlDocument, so the provider must
                        // hold an XmlDocument.
                        xmlDoc = (System.Xml.XmlDocument)xmlDataSource.Document;
                    }
                }

                // return the document
                return xmlDoc;
            }
        }

        /// <summary>
        /// Assist method used to retrieve resource values
        /// </summary>
        /// <param name="xpathQuery">Xpath query string</param>
        /// <returns>A string</returns>
        protected virtual string GetLogicalResourceString(string xpathQuery) {
            // the string that will be returned to the calling method.
            string resourceString = string.Empty;

            // get the resource document (XML) to retrieve the appriate value.
            System.Xml.XmlDocument doc = this.ResourceXmlDocument;

            // make sure a document was found before performing an xpath query.
            if (doc != null) {
                // Only the first matching node is used. A missing document or node gives an empty
                // string, never null.
                System.Xml.XmlNode foundNode = doc.SelectSingleNode(xpathQuery);
                if (foundNode != null) {
                    // if the found node is an attribute, try to get the value.
                    if (foundNode is System.Xml.XmlAttribute) {
                        // For an attribute node the value is its text; for an element node it is
                        // the concatenated inner text of all its children.
                        resourceString = foundNode.Value;
                    }
                    else {
                        resourceString = foundNode.InnerText;
                    }
                }
            }

            // return the string
            return resourceString;
        }
        #endregion


        #endregion

    }
}
