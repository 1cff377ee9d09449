namespace Gardenor.Welnovo.InkPage.ServiceReference1 {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.whiteboard.example/", ConfigurationName="ServiceReference1.WhiteBoardServiceSoap")]
    public interface WhiteBoardServiceSoap {
        [System.ServiceModel.OperationContractAttribute(Action="http://www.whiteboard.example/GetImageByteAsync", ReplyAction="*")]
        GetImageByteAsyncResponse GetImageByteAsync(GetImageByteAsyncRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.whiteboard.example/GetImageByteAsync", ReplyAction="*")]
        System.Threading.Tasks.Task<GetImageByteAsyncResponse> GetImageByteAsyncAsync(GetImageByteAsyncRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.whiteboard.example/UploadImage", ReplyAction="*")]
        UploadImageResponse UploadImage(UploadImageRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.whiteboard.example/UploadImage", ReplyAction="*")]
        System.Threading.Tasks.Task<UploadImageResponse> UploadImageAsync(UploadImageRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class WhiteBoardServiceSoapClient : System.ServiceModel.ClientBase<WhiteBoardServiceSoap>, WhiteBoardServiceSoap {
        
        public WhiteBoardServiceSoapClient() {
        }
        
        public WhiteBoardServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WhiteBoardServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WhiteBoardServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WhiteBoardServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        GetImageByteAsyncResponse WhiteBoardServiceSoap.GetImageByteAsync(GetImageByteAsyncRequest request) {
            return base.Channel.GetImageByteAsync(request);
        }
        
        public bool GetImageByteAsync(byte[] getByte) {
            GetImageByteAsyncRequest inValue = new GetImageByteAsyncRequest();
            inValue.Body = new GetImageByteAsyncRequestBody();
            inValue.Body.getByte = getByte;
            return ((WhiteBoardServiceSoap)(this)).GetImageByteAsync(inValue).Body.GetImageByteAsyncResult;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<GetImageByteAsyncResponse> WhiteBoardServiceSoap.GetImageByteAsyncAsync(GetImageByteAsyncRequest request) {
            return base.Channel.GetImageByteAsyncAsync(request);
        }
        
        public System.Threading.Tasks.Task<GetImageByteAsyncResponse> GetImageByteAsyncAsync(byte[] getByte) {
            GetImageByteAsyncRequest inValue = new GetImageByteAsyncRequest();
            inValue.Body = new GetImageByteAsyncRequestBody();
            inValue.Body.getByte = getByte;
            return ((WhiteBoardServiceSoap)(this)).GetImageByteAsyncAsync(inValue);
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        UploadImageResponse WhiteBoardServiceSoap.UploadImage(UploadImageRequest request) {
            return base.Channel.UploadImage(request);
        }
        
        public string UploadImage(byte[] imageDatas) {
            UploadImageRequest inValue = new UploadImageRequest();
            inValue.Body = new UploadImageRequestBody();
            inValue.Body.imageDatas = imageDatas;
            return ((WhiteBoardServiceSoap)(this)).UploadImage(inValue).Body.UploadImageResult;
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<UploadImageResponse> WhiteBoardServiceSoap.UploadImageAsync(UploadImageRequest request) {
            return base.Channel.UploadImageAsync(request);
        }
        
        public System.Threading.Tasks.Task<UploadImageResponse> UploadImageAsync(byte[] imageDatas) {
            UploadImageRequest inValue = new UploadImageRequest();
            inValue.Body = new UploadImageRequestBody();
            inValue.Body.imageDatas = imageDatas;
            return ((WhiteBoardServiceSoap)(this)).UploadImageAsync(inValue);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetImageByteAsyncRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetImageByteAsync", Namespace="http://www.whiteboard.example/", Order=0)]
        public GetImageByteAsyncRequestBody Body;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.whiteboard.example/")]
    public partial class GetImageByteAsyncRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] getByte;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class GetImageByteAsyncResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetImageByteAsyncResponse", Namespace="http://www.whiteboard.example/", Order=0)]
        public GetImageByteAsyncResponseBody Body;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.whiteboard.example/")]
    public partial class GetImageByteAsyncResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool GetImageByteAsyncResult;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class UploadImageRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="UploadImage", Namespace="http://www.whiteboard.example/", Order=0)]
        public UploadImageRequestBody Body;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.whiteboard.example/")]
    public partial class UploadImageRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public byte[] imageDatas;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class UploadImageResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="UploadImageResponse", Namespace="http://www.whiteboard.example/", Order=0)]
        public UploadImageResponseBody Body;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://www.whiteboard.example/")]
    public partial class UploadImageResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string UploadImageResult;
    }
}
