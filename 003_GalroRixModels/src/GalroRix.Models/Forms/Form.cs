/*
 * Form definition record holding its ID, name, description, optional accepted responses and an
 * optional version.
 */
namespace GalroRix.Models.Forms;

public class Form
{
	#region Properties

	public long FormID { get; set; }

	public string FormName { get; set; } = null!;

	public string FormDescription { get; set; } = null!;

	public string? AcceptedResponses { get; set; }

	public long? Version { get; set; }

	#endregion

	public Form() { }
}
