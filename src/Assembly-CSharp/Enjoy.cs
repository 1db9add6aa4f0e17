// Enjoy 命名空間 (UiPlayerHome 引用, 目前沒有型別使用它)
namespace Enjoy
{
}
