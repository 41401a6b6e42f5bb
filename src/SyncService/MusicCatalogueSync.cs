/*
 * Client proxy for a SOAP web service, built on SoapHttpClientProtocol. Each remote operation is
 * offered as a blocking call plus a Begin/End pair for asynchronous use. Each call sends the named
 * operation with no arguments. The proxy takes the reply's first result element and casts it to
 * that operation's return type: an int for the three counts, and a DataSet for the disc and album
 * listing. The Url set in the constructor is the endpoint for every call.
 */
namespace PocketCatalogue.SyncService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Data;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="MusicCatalogueSyncSoap", Namespace="http://www.catalogue-studio.example/webservices")]
    public class MusicCatalogueSync : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public MusicCatalogueSync() {
            // Callers can assign a different Url after construction and before a call, because
            // each Invoke reads the current value.
            this.Url = "http://sync-server.example/SyncService/MusicCatalogueSync.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.catalogue-studio.example/webservices/GetDiscCount", RequestNamespace="http://www.catalogue-studio.example/webservices", ResponseNamespace="http://www.catalogue-studio.example/webservices", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetDiscCount() {
            // The string passed to Invoke must equal this method's name, so that the SOAP action
            // and namespaces in its attribute are found; the empty array matches the operation
            // taking no arguments.
            object[] results = this.Invoke("GetDiscCount", new object[0]);
            // The return value is element 0 of the results; the cast is an unboxing, so it
            // succeeds only when the reply was read as an int.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDiscCount(System.AsyncCallback callback, object asyncState) {
            // Returns at once without waiting for the reply; the callback runs when the reply
            // arrives, and asyncState comes back through the result's AsyncState.
            return this.BeginInvoke("GetDiscCount", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public int EndGetDiscCount(System.IAsyncResult asyncResult) {
            // Must get the IAsyncResult from BeginGetDiscCount; it waits if the reply hasn't
            // arrived and rethrows any SOAP fault or transport error from the call.
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.catalogue-studio.example/webservices/GetAlbumCount", RequestNamespace="http://www.catalogue-studio.example/webservices", ResponseNamespace="http://www.catalogue-studio.example/webservices", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetAlbumCount() {
            // Same request and reply pattern as GetDiscCount, under this operation's own name.
            object[] results = this.Invoke("GetAlbumCount", new object[0]);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAlbumCount(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAlbumCount", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public int EndGetAlbumCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.catalogue-studio.example/webservices/GetTrackCount", RequestNamespace="http://www.catalogue-studio.example/webservices", ResponseNamespace="http://www.catalogue-studio.example/webservices", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int GetTrackCount() {
            // Same pattern again; the result arrives as element 0 of the results.
            object[] results = this.Invoke("GetTrackCount", new object[0]);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetTrackCount(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTrackCount", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public int EndGetTrackCount(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.catalogue-studio.example/webservices/GetDiscsAndAlbums", RequestNamespace="http://www.catalogue-studio.example/webservices", ResponseNamespace="http://www.catalogue-studio.example/webservices", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetDiscsAndAlbums() {
            // The DataSet is read back from the XML reply, so its tables and rows are whatever the
            // service put in its response.
            object[] results = this.Invoke("GetDiscsAndAlbums", new object[0]);
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetDiscsAndAlbums(System.AsyncCallback callback, object asyncState) {
            // The operation name must stay the same as the one in GetDiscsAndAlbums, so both reach
            // the same remote operation.
            return this.BeginInvoke("GetDiscsAndAlbums", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetDiscsAndAlbums(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            // Same cast as the blocking version; the caller receives the DataSet from element 0 of
            // the results.
            return ((System.Data.DataSet)(results[0]));
        }
    }
}
