/*
 * Contract for a named map source holding typed data, read synchronously and replaced
 * asynchronously.
 */
using System.Threading.Tasks;
using MapBox.Blazor.Components;

namespace MapBox.Blazor.Interfaces;

public interface IMapBoxSource<T> where T:IMapBoxData
{
  public string SourceName { get; set; }
  /// <summary>
  /// Only code in this assembly can set Parent.
  /// </summary>
  public MapComponent Parent { get; internal set; }
  public T GetData();
  public ValueTask SetDataAsync(T data);
}
