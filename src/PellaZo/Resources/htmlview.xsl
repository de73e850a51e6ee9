<?xml version="1.0" encoding="utf-8"?>
<!-- Code template: the report's elements as an HTML page; the comment view_as_html asks for the HTML view. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
	<xsl:output method="html"/>
	<xsl:template match="/">
		<html>
			<xsl:comment>view_as_html</xsl:comment>
			<body>
				<xsl:for-each select="//*[id]">
					<div style="position:absolute;left:{left}px;top:{top}px"><xsl:value-of select="text"/></div>
				</xsl:for-each>
			</body>
		</html>
	</xsl:template>
</xsl:stylesheet>
