global using QuaneLio.Common.UI.Impl;
