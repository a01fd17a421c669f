// Stands in for the circle support web service (SOAP at /CircleSupport.asmx) and the circles' message topics, over HTTPS.
using System.ServiceModel;
using System.ServiceModel.Channels;
using CircleSupportServer;
using ServiceReference1;
using SoapCore;

WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
CircleStore store = new CircleStore(builder.Configuration["DataFolder"], builder.Configuration["Storage"]);
builder.Services.AddSingleton(store);
builder.Services.AddSingleton<CircleSupportSoap, CircleSupportService>();
builder.Services.AddSoapCore();
WebApplication app = builder.Build();
((IApplicationBuilder)app).UseSoapEndpoint<CircleSupportSoap>(o =>
{
    o.Path = "/CircleSupport.asmx";
    o.EncoderOptions = new[]
    {
        new SoapEncoderOptions { MessageVersion = MessageVersion.Soap11 },
        new SoapEncoderOptions { MessageVersion = MessageVersion.CreateVersion(EnvelopeVersion.Soap12, AddressingVersion.None) },
    };
    o.SoapSerializer = SoapSerializer.XmlSerializer;
});
TopicApi.Map(app, store);
app.Run();
