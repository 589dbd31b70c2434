// Named by using lines in Modules/*.ascx.cs; nothing in them is called.
namespace quasalin.Utility.Common { }
namespace quasalin.Utility.TagReplace { }
