// Stand-in for the two ad SDKs whose namespaces the scripts name and never call.
namespace ImobSDK { }
namespace com.google.ads { }
