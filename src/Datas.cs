//数据命名空间（InteractiveManager等文件 using Datas）
namespace Datas { }
