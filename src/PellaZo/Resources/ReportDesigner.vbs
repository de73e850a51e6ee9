' Script of the report designer. Its public procedures fill the run-script menu, and
' window_load runs once the designer window is shown; scripts reach the designer window
' through the global "window" (Document, Status, HandleCommand).
Sub window_load()
End Sub
